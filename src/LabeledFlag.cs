/*
 * A mutable value type pairing an on/off flag with a label.
 */
namespace App
{
    public struct LabeledFlag
    {
        public bool IsEnabled;

        public string Label;
    }
}
