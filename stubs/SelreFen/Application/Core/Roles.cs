// Replacement of the maker's framework SelreFen.Application.Core: Roles, the signed-in user's
// role, ordered from least to most rights.
namespace SelreFen.Application.Core
{
    /// <summary>
    /// User roles, ordered by rights (callers compare with >=).
    /// </summary>
    public enum Roles
    {
        User = 0,
        Technician,
        Engineer,
        Maintainer,
        Integrator,
        OEM,
        Manufactor,
        Administrator
    }
}
