// Stand-in for IIS's ObjectState: the states a site of the stand-in can have.
namespace Microsoft.Web.Administration
{
    public enum ObjectState
    {
        Started,
        Stopped
    }
}
