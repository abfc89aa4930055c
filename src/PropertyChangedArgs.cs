/*
 * Carries property-change notices: a caller stores the property, change kind and old and new
 * values with SetValue, then Invoke raises the given delegate with a PropertyChangedArgs built
 * from them.
 */
using System;

namespace DataReports
{
    internal class PropertyChangedArgs : EventArgs
    {
        internal Properties Property;
        internal PropertyChangeType Type;
        internal object OldValue;
        internal object NewValue;

        internal PropertyChangedArgs(Properties property, PropertyChangeType type, object oldValue, object newValue)
        {
            Property = property;
            Type = type;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }

    internal class PropertyChangedEvent
    {
        /// <summary>
        /// These static fields are shared by every caller, so Invoke always reports what the latest
        /// SetValue stored; calling Invoke without a fresh SetValue repeats the previous values.
        /// </summary>
        private static Properties _Property;
        private static PropertyChangeType _PropertyChangeType;
        private static object _OldValue;
        private static object _NewValue;

        internal static void SetValue(Properties property, PropertyChangeType propertytype, object oldvalue, object newvalue)
        {
            _Property = property;
            _PropertyChangeType = propertytype;
            _OldValue = oldvalue;
            _NewValue = newvalue;
        }

        internal static void Invoke(object sender, PropertyChanged e)
        {
            // A null delegate means no handler is attached, so nothing is raised.
            if (e != null)
            {
                e(sender, new PropertyChangedArgs(_Property, _PropertyChangeType, _OldValue, _NewValue));
            }
        }
    }
}
