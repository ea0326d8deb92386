/*
 * Event visibility values and the Google Play Games events client, which fetches all events or one
 * event by ID through a status callback, and increments an event by a number of steps.
 */
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Events;



namespace GooglePlayGames.BasicApi.Events
{

    public enum EventVisibility
    {
        Hidden = 1,
        Revealed = 2
    }

    /// <summary>
    /// Provides access to Google Play Game event related services.
    /// </summary>
    public interface IEventsClient
    {
        void FetchAllEvents(DataSource source, System.Action<ResponseStatus, List<IEvent>> callback);
        void FetchEvent(DataSource source, string eventId, System.Action<ResponseStatus, IEvent> callback);
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }

}
