using System.IO;
using System.Xml;
using Telerik.RadPanelbarUtils;
using Xunit;

namespace RadPanelbar.Tests
{
    public class XmlDocumentValidatorTests
    {
        /// <summary>
        /// The verdict is about the document as written: an undeclared element is reported under
        /// its own name, letters outside ASCII included.
        /// </summary>
        [Fact]
        public void ValidatesTheDocumentAsWritten()
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?><thé>Café</thé>");
            XmlTextReader schema = new XmlTextReader(new StringReader(
                "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\"><xs:element name=\"skin\" /></xs:schema>"));

            XmlDocumentValidator validator = new XmlDocumentValidator();
            Assert.False(validator.ValidateDocument(document, schema));
            Assert.Contains("'thé'", validator.LastValidationMessage);
        }
    }
}
