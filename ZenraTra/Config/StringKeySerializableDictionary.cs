using ZenraTra.General;

using System;
using System.Collections.Generic;

namespace ZenraTra.Config {
    // ==========================================================================
    // String-keyed dictionary
    // ==========================================================================
    /// <summary>
    /// String keyed comparable class: accepts all the candidates
    /// </summary>
    /// <typeparam name="TValue"><c>TValue</c> of the dictionary</typeparam>
    public class StringKeySerializableDictionary<TValue> : SerializableDictionary<string, TValue> {
        /// <summary>
        /// Constructor with comparison type
        /// </summary>
        /// <param name="cmp">Comparer used for the keys</param>
        public StringKeySerializableDictionary(StringInsensitiveComparer cmp) : base(cmp) { }
        /// <summary>
        /// Default case sensitive comparer
        /// </summary>
        public StringKeySerializableDictionary() { }
    } // StringKeySerializableDictionary

    // ==========================================================================
    // case-insensitive string dictionary
    // ==========================================================================
    /// <summary>
    /// Define the string dictionary to be case insensitive
    /// </summary>
    /// <typeparam name="TValue"><c>TValue</c> of the case-insensitive string-keyed dictionary</typeparam>
    public class CaseInsensitiveStringKeySerializableDictionary<TValue> : StringKeySerializableDictionary<TValue> {
        /// <summary>
        /// Constructor needs to wrap the case insensitiver comparer
        /// </summary>
        public CaseInsensitiveStringKeySerializableDictionary() : base(new StringInsensitiveComparer()) { }
    } // CaseInsensitiveStringKeySerializableDictionary
} // ZenraTra.Config namespace
