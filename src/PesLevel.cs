/*
 * Declares five levels whose underlying values run 0 through 4 in declaration order.
 */
namespace PesLegend
{
    public enum PesLevel
    {
        Beginner,
        Ameteur,
        Regular,
        Professional,
        TopPlayer
    }
}
