/*
 * Carries one enumWWANEvents value for an event, set through the constructor or the WWANEvent
 * property. The parameterless constructor leaves it at the enum's default (zero) value.
 */
using DetectWanInterface;
using System;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Wananc;
using static System.Net.Mime.MediaTypeNames;

namespace DetectWanIntUtils
{
    public class WWANEventArgs : EventArgs
    {
        enumWWANEvents m_WWANEvent;

        public WWANEventArgs()
        {
        }

        public WWANEventArgs(enumWWANEvents eventType)
        {
            this.m_WWANEvent = eventType;
        }


        public enumWWANEvents WWANEvent
        {
            get
            {
                return m_WWANEvent;
            }

            set
            {
                this.m_WWANEvent = value;
            }
        }
    }
}
