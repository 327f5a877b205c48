/*
 * Declares an empty class with no members.
 */
namespace Quran.Application.Shared
{
    public class Class1
    {

    }
}
