/*
 * Pairs a Name and a Path string; both start null until set.
 */
namespace PesLegend
{
    public class SaveFile
    {
        public string Name { get; set; }
        public string Path { get; set; }
    }
}
