/*
 * Holds one class whose static method aq has an empty body.
 */
namespace Memory_implementation______
{
    public class Memory_implementation______
    {
        public static void aq()
        {
        }
    }
}
