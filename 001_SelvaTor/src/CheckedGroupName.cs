/*
 * Six categories: office, department, title, country, employee type and company.
 */
namespace SelvaTor
{
    public enum CheckedGroupName
    {
        Office = 0,
        Department = 1,
        Title = 2,
        Country = 3,
        EmployeeType = 4,
        Company = 5
    }
}
