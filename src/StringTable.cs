namespace App
{
    /// <summary>
    /// The program's hidden strings, looked up by id. The entries are not part of this source, so
    /// the table holds none and every lookup gives string.Empty.
    /// </summary>
    static internal class StringTable
    {
        static internal string Get(int id)
        {
            return string.Empty;
        }
    }
}
