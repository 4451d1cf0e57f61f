/*
 * Builds a hierarchical analytics event name from an ordered list of layers, with an optional
 * value and location whose flags record whether they were ever set. EventName joins the layers
 * with colons, so an event created with "Level" and then given "Start" reads "Level:Start". The
 * copy constructor and static AddLayer give an independent event; the instance AddLayer overloads
 * change this one and return it for chaining.
 */
using System.Linq;
using System.Collections.Generic;

namespace AM
{
    public class AnalysisEvent
    {
        float value;
        /// <summary>
        /// Set only by the Value setter, so a caller can tell an assigned zero from the default
        /// zero; AnalysisManager uses it to decide whether to send a value.
        /// </summary>
        bool valueAssigned;

        UnityEngine.Vector3 location;
        bool locationAssigned;

        protected LinkedList<string> events = new LinkedList<string>();

        public AnalysisEvent(string layer)
        {
            AddLayer(layer);
        }

        public AnalysisEvent(AnalysisEvent evnt)
        {
            // A fresh list, so layers later added to the copy do not show up in evnt.
            this.events = new LinkedList<string>(evnt.events);
            this.value = evnt.value;
            this.location = evnt.location;
            this.valueAssigned = evnt.valueAssigned;
            this.locationAssigned = evnt.locationAssigned;
        }

        public string EventName
        {
            get
            {
                System.Text.StringBuilder str = new System.Text.StringBuilder();

                for (var curr = events.First; curr != null; curr = curr.Next)
                {
                    str.Append(curr.Value);

                    if (curr.Next != null)
                    {
                        str.Append(':');
                    }
                }

                return str.ToString();
            }
        }

        public float Value
        {
            get { return value; }

            set
            {
                this.value = value;
                this.valueAssigned = true;
            }
        }

        public bool ValueAssigned
        {
            get { return valueAssigned; }
        }

        public UnityEngine.Vector3 Location 
        {
            get { return location; }

            set
            {
                this.location = value;
                this.locationAssigned = true;
            }
        }

        public bool LocationAssigned
        {
            get { return locationAssigned; }
        }

        public LinkedList<string> Events
        {
            get
            {
                return new LinkedList<string>(events);
            }
        }

        public static AnalysisEvent AddLayer(AnalysisEvent evnt, string layer)
        {
            AnalysisEvent evnt2 = new AnalysisEvent(evnt);
            evnt2.AddLayer(layer);

            return evnt2;
        }

        public AnalysisEvent AddLayer(string layer)
        {
            events.AddLast(layer);
            return this;
        }

        public AnalysisEvent AddLayer(AnalysisEvent layers)
        {
            // Only the layer names of layers are taken, not its value or location.
            events = new LinkedList<string>(events.Concat(layers.events));

            return this;
        }
    }
}
