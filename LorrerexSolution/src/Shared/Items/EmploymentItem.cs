/*
 * Declares a class with no members, so it carries no data.
 */
namespace Lorrerex.Solution.Shared.Items
{
    public class EmploymentItem
    {
    }
}
