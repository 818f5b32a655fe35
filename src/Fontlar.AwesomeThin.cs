/*
 * Declares a nested class whose only shown member is an empty public constructor.
 */
namespace PelvaVik
{
    public partial class Fontlar
    {
        public partial class AwesomeThin
        {
            public AwesomeThin() { }
        }
    }
}
