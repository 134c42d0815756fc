/*
 * Declares a callback type that takes a name string when a login succeeds.
 */
namespace Assets.Scripts.View
{
    public delegate void LoginSuccess(string name);
}
