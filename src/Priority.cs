/*
 * Five internal priority levels, numbered 0 through 4 in ascending order of importance.
 */
namespace App
{
    internal enum Priority
    {
        Lowest = 0,
        Low = 1,
        Medium = 2,
        High = 3,
        Highest = 4,
    }
}
