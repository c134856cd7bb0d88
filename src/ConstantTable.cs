namespace App
{
    /// <summary>
    /// The program's hidden constants, looked up by id. The entries are not part of this source,
    /// so the table holds none and every lookup gives 0.
    /// </summary>
    static internal class ConstantTable
    {
        static internal int GetInt(int id)
        {
            return 0;
        }

        static internal double GetDouble(int id)
        {
            return 0;
        }

        static internal int GetValue(int id)
        {
            return 0;
        }
    }
}
