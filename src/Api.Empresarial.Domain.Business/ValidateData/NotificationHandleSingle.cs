/*
 * Carries one result, a list of notifications and a status code through service and endpoint
 * calls; any notification at all counts as an error.
 */
using System.Collections.Generic;

namespace Api.Empresarial.Domain.Business.ValidateData
{
    public class NotificationHandleSingle<T>
    {
        public T Results { get; private set; }
        public List<Notification> Notifications { get; } = new List<Notification>();
        public bool ContainError => Notifications.Count > 0;
        /// <summary>
        /// Stays 0 until DefinitionStatusCode is called, and Executar treats 0 as "no status
        /// chosen".
        /// </summary>
        public int StatusCode { get; private set; }

        public void AddNotificationObjeto(T objeto)
        {
            Results = objeto;
        }

        public void AddNotificationMessage(Notification notification)
        {
            Notifications.Add(notification);
        }

        public void DefinitionStatusCode(int statusCode)
        {
            StatusCode = statusCode;
        }
    }
}
