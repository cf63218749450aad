/*
 * Defines the callback signature used to report connection state changes.
 */
namespace QuaveNo.Core
{
    public delegate void ConnectionStateChangeHandler(object sender, ConnectionStateChangeEventArgs args);
}
