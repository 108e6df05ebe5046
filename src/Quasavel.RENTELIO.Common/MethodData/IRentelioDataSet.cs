/*
 * Declares a set of named variables, each keyed by a default name and optionally given an assigned
 * name.
 */
using System;
using System.Xml.Serialization;

namespace Quasavel.RENTELIO.Common.MethodData
{
    public interface IRentelioDataSet
    {
        void AddVariable(String pDefaultName, Variable pVariable);
        void AddVariable(String pDefaultName, object pValue);
        /// <summary>
        /// The third argument adds an assigned name alongside the default-name key.
        /// </summary>
        void AddVariable(String pDefaultName, object pValue, String pAssignedName);
        Variable GetVariable(String pDefaultName);
        void RemoveVariable(String pDefaultName);

        RentelioDataSetDictionary Variables { get; }
    }
}
