/*
 * Holds one keyed validation message; ToString renders it as "Key: Message", so a token failure
 * prints as "Token: " followed by the exception text.
 */
namespace Api.Empresarial.Domain.Business.ValidateData
{
    public class Notification
    {
        public Notification(string key, string message)
        {
            Key = key;
            Message = message;
        }

        public string Key { get; set; }
        public string Message { get; set; }

        public override string ToString()
        {
            return $"{Key}: {Message}";
        }
    }
}
