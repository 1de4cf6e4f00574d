/*
 * Tests whether a value equals any item of an array or list by calling the value's own Equals on
 * each item; empty input gives false.
 */
namespace zalsaRel.SignInApp.WebApp.Application.Extensions
{
    public static class CommonExtension
    {
        public static bool OneOf<T>(this T value, params T[] items)
        {
            return items.Any(i => value.Equals(i));
        }

        public static bool OneOf<T>(this T value, List<T> items)
        {
            return items.Any(i => value.Equals(i));
        }
    }
}
