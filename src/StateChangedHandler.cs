/*
 * Public delegate signature for state-change callbacks that receive a sender and event arguments.
 */
namespace App
{
    public delegate void StateChangedHandler(object sender, System.EventArgs e);
}
