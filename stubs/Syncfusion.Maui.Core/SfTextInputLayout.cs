// Stand-in for Syncfusion.Maui.Core, which the package registry does not serve: a text input layout
// that shows its Content under its Hint and, when CharMaxLength is set, a character counter under it.
namespace Syncfusion.Maui.Core;

public enum ContainerType { Filled }

public class SfTextInputLayout : ContentView
{
    readonly Label hint = new() { FontSize = 11 };
    readonly Label counter = new() { FontSize = 11, IsVisible = false };
    View content;
    int charMaxLength;

    public ContainerType ContainerType { get; set; }
    public bool ReserveSpaceForAssistiveLabels { get; set; }
    public string Hint { get => hint.Text; set => hint.Text = value; }
    public int CharMaxLength { get => charMaxLength; set { charMaxLength = value; UpdateCounter(); } }

    public new View Content
    {
        get => content;
        set
        {
            content = value;
            if (value is InputView input) input.TextChanged += (s, e) => UpdateCounter();
            base.Content = new VerticalStackLayout { hint, value, counter };
            UpdateCounter();
        }
    }

    void UpdateCounter()
    {
        counter.IsVisible = charMaxLength > 0;
        counter.Text = ((content as InputView)?.Text?.Length ?? 0) + "/" + charMaxLength;
    }
}
