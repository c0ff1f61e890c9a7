// Stand-in for the maker's framework (BrariVan.Core.Credential), which can't be had:
// the component carries credentials and calls no member of them.
namespace BrariVan.Core.Credential
{
    /// <summary>
    /// The credentials of a caller of a component.
    /// </summary>
    public class SecurityCredentials
    {
    }
}
