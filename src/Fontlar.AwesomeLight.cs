/*
 * Gives the nested AwesomeLight class a public parameterless constructor that does nothing.
 */
namespace PelvaVik
{
    public partial class Fontlar
    {
        public partial class AwesomeLight
        {
            public AwesomeLight()
            {
            }
        }
    }
}
