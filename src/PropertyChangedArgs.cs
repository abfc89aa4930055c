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
        internal Properties_zm Property;
        internal PropertyChangeType Type;
        internal object OldValue;
        internal object NewValue;

        internal PropertyChangedArgs(Properties_zm property_pm, PropertyChangeType type_pm, object oldValue_pm, object newValue_pm)
        {
            Property = property_pm;
            Type = type_pm;
            OldValue = oldValue_pm;
            NewValue = newValue_pm;
        }
    }

    internal class PropertyChangedEvent
    {
        /// <summary>
        /// These static fields are shared by every caller, so Invoke always reports what the latest
        /// SetValue stored; calling Invoke without a fresh SetValue repeats the previous values.
        /// </summary>
        private static Properties_zm _Property_pm;
        private static PropertyChangeType _PropertyChangeType_pm;
        private static object _OldValue_pm;
        private static object _NewValue_pm;

        internal static void SetValue(Properties_zm property_pm, PropertyChangeType propertytype_pm, object oldvalue_pm, object newvalue_pm)
        {
            _Property_pm = property_pm;
            _PropertyChangeType_pm = propertytype_pm;
            _OldValue_pm = oldvalue_pm;
            _NewValue_pm = newvalue_pm;
        }

        internal static void Invoke(global::System.Object sender_pm, global::DataReports.PropertyChanged e_pm)
        {
            // A null delegate means no handler is attached, so nothing is raised.
            if (e_pm != null)
            {
                e_pm(sender_pm, new PropertyChangedArgs(_Property_pm, _PropertyChangeType_pm, _OldValue_pm, _NewValue_pm));
            }
        }
    }
}
