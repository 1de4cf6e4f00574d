/*
 * Defines role name constants; Merge joins several of them with a comma and a space, so Employee
 * and SystemAdmin become "Employee, SystemAdmin".
 */
namespace zalsaRel.SignInApp.WebApp.Application.Security
{
    public static class Roles
    {
        public const string Employee = "Employee";
        public const string SystemAdmin = "SystemAdmin";
        public const string WorkforceAdmin = "WorkforceAdmin";

        public static string Merge(params string[] roles)
        {
            return string.Join(", ", roles);
        }
    }
}
