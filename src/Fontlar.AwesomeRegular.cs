/*
 * Declares the nested partial class AwesomeRegular, whose public constructor sets no state.
 */
namespace PelvaVik
{
    public partial class Fontlar
    {
        public partial class AwesomeRegular
        {
            public AwesomeRegular()
            {
            }
        }
    }
}
