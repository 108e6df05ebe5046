/*
 * Holds named method variables in a dictionary keyed by default name, and makes that dictionary
 * XML-serialisable. Instances come from GetNewRentelioDataSet because the constructor is internal.
 * The add, remove and get methods pass straight through to the dictionary. On write, each variable
 * is wrapped in a Variable element and serialised with XmlSerializer. On read, the same wrapper is
 * unwrapped and the variable is stored under its own DefaultName.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Quasavel.RENTELIO.Common.MethodData
{
	[Serializable]
	public class RentelioDataSet : IRentelioDataSet
	{	
		private RentelioDataSetDictionary mVariables;

		/// <summary>
		/// Gets or sets the variables container.
		/// </summary>
        /// <value>The variables container.</value>
        public RentelioDataSetDictionary Variables
        {
			get { return mVariables; }
			set { mVariables = value; }
		}

		public static RentelioDataSet GetNewRentelioDataSet()
		{
			RentelioDataSet results = null;

            // Any constructor failure is rethrown as a plain Exception, with the original kept as
            // InnerException.
            try
            {
                results = new RentelioDataSet();
            }
            catch (Exception lException)
            {
                throw new Exception("Failed to create the ComplexMethodData interface.", lException);
            }

			return results;
		}

		internal RentelioDataSet()
		{
			mVariables = new RentelioDataSetDictionary();
		}

		public void AddVariable(string pDefaultName, Variable pVariable)
		{
			// Dictionary.Add throws for a duplicate or null name, and the key does not have to
			// match the variable's DefaultName.
			mVariables.Add(pDefaultName, pVariable);
		}

		public void AddVariable(string pDefaultName, object pValue)
		{
			mVariables.Add(pDefaultName, new Variable(pDefaultName, pValue));
		}

		public void AddVariable(string pDefaultName, object pValue, string pAssignedName)
		{
			mVariables.Add(pDefaultName, new Variable(pDefaultName, pValue, pAssignedName));
		}

		public void RemoveVariable(string pDefaultName)
		{
			// Removing a name that is not present does nothing.
			mVariables.Remove(pDefaultName);
		}

		public Variable GetVariable(string pDefaultName)
		{
			// The indexer throws KeyNotFoundException for an unknown name.
			return mVariables[pDefaultName];
		}
	}

	/// <summary>
	/// Dictionary class for rentelio data set used to allow the de/serialization of the objects it contains.
	/// </summary>
	[XmlRoot("dictionary")]
	public class RentelioDataSetDictionary : Dictionary<string, Variable>, IXmlSerializable
	{
		public XmlSchema GetSchema()
		{
			// null is OK, since the variables are already in the proper derived format
			return null;
		}

		// Deserialize.
		public void ReadXml(XmlReader reader)
		{
			XmlSerializer varDeserializer = new XmlSerializer(typeof(Variable));
			// This must be captured before Read, which moves past the start tag; an empty element
			// has no end tag to consume later.
			bool wasEmpty = reader.IsEmptyElement;
			reader.Read();
			
			if (wasEmpty)
			{
				return;
			}

			// Loops over the sibling Variable wrappers until it reaches the container's end tag.
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				reader.ReadStartElement("Variable");

                Variable lVariable = (Variable)varDeserializer.Deserialize(reader);
                  
				reader.ReadEndElement();
                // The variable is keyed by its DefaultName, not by the key it had when written. If
                // a variable was stored under a different key, it comes back under its
                // DefaultName, and a repeated DefaultName throws.
                this.Add(lVariable.DefaultName, lVariable);

				// Skips whitespace so that the loop condition sees the next element or the end
				// tag.
				reader.MoveToContent();
			}

			// Read the XmlElement #end tag
			reader.ReadEndElement();
		}

        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer vSerializer = new XmlSerializer(typeof(Variable));

            // The dictionary key itself is never written, only the variable inside its wrapper
            // element.
            foreach (string key in this.Keys)
            {
                writer.WriteStartElement("Variable");

                Variable lVariable = this[key];

                vSerializer.Serialize(writer, lVariable);

                writer.WriteEndElement();
            }
        }
	}
}
