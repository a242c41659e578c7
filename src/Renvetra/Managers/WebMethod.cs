namespace Renvetra.Managers
{
    public enum WebMethod
    {
        GET,
        POST
    }
}
