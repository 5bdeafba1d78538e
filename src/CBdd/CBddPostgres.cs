/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
namespace BelmeNo.CBdd
{
    public class CBddPostgres
    {
        public CBddPostgres()
        {
        }
    }
}
