using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi.Events
{
  /// <summary>
  /// Provides access to all of the events the current user has access to.
  /// </summary>
  public interface IEventsClient
  {
    /// <summary>
    /// Fetches all the events for the currently authenticated user.
    /// </summary>
    /// <param name="source">Where the data should be read.</param>
    /// <param name="callback">A callback for when the request completes.</param>
    void FetchAllEvents(DataSource source, Action<ResponseStatus,List<IEvent>> callback);
 
    /// <summary>
    /// Fetches a single event.
    /// </summary>
    /// <param name="source">Where the data should be read.</param>
    /// <param name="eventId">Event Id.</param>
    /// <param name="callback">A callback for when the request completes.</param>
    void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);

    /// <summary>
    /// Increments the event's value by the specified number of steps.
    /// </summary>
    /// <param name="eventId">Event Id.</param>
    /// <param name="stepsToIncrement">Steps to increment.  This number must be
    /// greater than 0 or the call will be ignored. If the number causes the current
    /// player's event value to be greater than the maximum for that event it will be
    /// capped to the maximum value.</param>
    void IncrementEvent(string eventId, uint stepsToIncrement);
  }
}
