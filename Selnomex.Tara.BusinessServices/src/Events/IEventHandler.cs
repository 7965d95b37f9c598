namespace Selnomex.Tara.BusinessServices.Events
{
    /// <summary>
    /// Handles events
    /// </summary>
    public interface IEventHandler
    {
        /// <summary>
        /// Adds an event to the event queue
        /// </summary>
        /// <param name="eventSource">the event to be added</param>
        void AddEventSource(object eventSource);
    }
}
