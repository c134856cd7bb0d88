/*
 * Returns a fresh object on every call, each a separate lock target.
 */
namespace App
{
    static internal class LockFactory
    {
        static internal object Create()
        {
            return new object();
        }
    }
}
