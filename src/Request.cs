/*
 * Callback signatures for request outcomes: failure receives an int code, success receives a
 * result string.
 */
namespace Plugin
{
    public delegate void RequestListenerFailure(int code);
    public delegate void RequestListenerSucces(string result);
}
