// Stand-in for Syncfusion.Maui.Inputs, which the package registry does not serve: an entry whose
// Value is its simple mask with the typed digits filled in. In the mask '0' takes one digit, '\'
// makes the next character a literal, and every other character is a literal; a place not yet
// typed shows '_'. A Value set in code stays as given until the next typing.
using System.Text;

namespace Syncfusion.Maui.Inputs;

public enum MaskedEntryMaskType { Simple }

public enum InputValidationMode { LostFocus }

public class MaskedEntryValueChangedEventArgs : EventArgs
{
}

public class SfMaskedEntry : Entry
{
    object value;
    bool valueSet;

    public string Mask { get; set; }
    public MaskedEntryMaskType MaskType { get; set; }
    public InputValidationMode ValidationMode { get; set; }
    public event EventHandler<MaskedEntryValueChangedEventArgs> ValueChanged;

    public object Value
    {
        get => valueSet ? value : FillMask(Text);
        set
        {
            if (valueSet && Equals(this.value, value)) return;
            this.value = value;
            valueSet = true;
            ValueChanged?.Invoke(this, new MaskedEntryValueChangedEventArgs());
        }
    }

    protected override void OnPropertyChanged(string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        if (propertyName == nameof(Text)) Value = FillMask(Text);
    }

    string FillMask(string typed)
    {
        var digits = new Queue<char>((typed ?? "").Where(char.IsDigit));
        var filled = new StringBuilder();
        for (int i = 0; i < (Mask ?? "").Length; i++)
        {
            if (Mask[i] == '\\' && i + 1 < Mask.Length) filled.Append(Mask[++i]);
            else if (Mask[i] == '0') filled.Append(digits.Count > 0 ? digits.Dequeue() : '_');
            else filled.Append(Mask[i]);
        }
        return filled.ToString();
    }
}
