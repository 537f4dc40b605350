/*
 * HTTP verb values: POST is 0 and the default, GET is 1.
 */
namespace Assets.Scripts.Project.Services.Enum
{
    public enum RequestType
    {
        POST,
        GET
    }
}
