/*
 * The values equal the same-named HTTP status codes, so an int cast yields the code.
 */
namespace Api.Empresarial.SharedLibraryClasses.Helpers
{
    public enum CustomStatusCode
    {
        Ok = 200,
        Created = 201,
        Accepted = 202,
        NoContent = 204,
        Found = 302,
        BadRequest = 400,
        Unauthorized = 401
    }
}
