/*
 * A callback type that takes no arguments and returns nothing.
 */
namespace gartaren.eleven.ludo
{
public delegate void OnQueueJobComplete ();
}
