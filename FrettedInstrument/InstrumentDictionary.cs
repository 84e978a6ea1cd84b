/*
 * Holds Instrument objects keyed by their Identity Guid, building on SerializableDictionary and
 * adding an Add overload that reads the key from the instrument itself.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

using ZenraTra.Config;    // SerializableDictionary

namespace FrettedInstrument
{
    // Dictionary of Instruments, keyed by GUID
    public class InstrumentDictionary : SerializableDictionary<Guid, Instrument>
    {
        //---------------------------------------------------------------------
        // 
        //---------------------------------------------------------------------
        public InstrumentDictionary()
        {
            ;
        }

        //---------------------------------------------------------------------
        // 
        //---------------------------------------------------------------------
        public void Add(Instrument it)
        {
            // Taking the key from Identity makes each entry's key equal to its instrument's
            // Identity at the moment it is added.
            this.Add(it.Identity, it);

        }   // ()
    }
}
