/*
 * Declares an empty public class that has no fields or methods.
 */
namespace GroceryStoredal
{
    public class Class1
    {
    }
}
