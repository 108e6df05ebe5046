/*
 * Checks that a data set's variables survive XML serialization: two variables are added, the set
 * is written to a string with XmlSerializer and read back, and the copy must hold both variables
 * with their values.
 */
using System.IO;
using System.Xml.Serialization;
using Quasavel.RENTELIO.Common.MethodData;
using Xunit;

namespace Quasavel.RENTELIO.Common.Tests
{
    public class DataSetTests
    {
        [Fact]
        public void DataSetVariablesGoThroughXmlAndBack()
        {
            RentelioDataSet lDataSet = RentelioDataSet.GetNewRentelioDataSet();
            lDataSet.AddVariable("Volume", 250);
            // The third argument gives the variable an assigned name, which is checked on its own
            // after the round trip.
            lDataSet.AddVariable("Sample", "A1", "First sample");

            XmlSerializer lSerializer = new XmlSerializer(typeof(RentelioDataSet));
            StringWriter lXml = new StringWriter();
            lSerializer.Serialize(lXml, lDataSet);
            RentelioDataSet lRead = (RentelioDataSet)lSerializer.Deserialize(new StringReader(lXml.ToString()));

            Assert.Equal(2, lRead.Variables.Count);
            Assert.Equal(250, lRead.GetVariable("Volume").Value);
            Assert.Equal("A1", lRead.GetVariable("Sample").Value);
            Assert.Equal("First sample", lRead.GetVariable("Sample").AssignedName);
        }
    }
}
