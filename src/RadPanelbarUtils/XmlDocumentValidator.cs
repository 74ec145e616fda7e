namespace Telerik.RadPanelbarUtils
{
	using System.Data;
	using System.Data.SqlClient;
	using System.Web.UI.WebControls;
	using System.Xml;
	using System.IO;
	using System.Xml.Schema;
	using System.Text;

	/// <remarks> This class validates an XmlDocument against an XML Schema (*.xsd)
	/// You need System.Xml and System.IO libraries to be attached</remarks>
	internal class XmlDocumentValidator
	{
		// Validation error message
		protected string validationMessage = string.Empty;

		#region Constructor 

		internal XmlDocumentValidator()
		{	
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns true when no validation event fired while reading the whole document. The result
		/// stays queryable through the properties until the next call.
		/// </summary>
		internal bool ValidateDocument(XmlDocument xmlDoc, XmlTextReader xsdDoc)
		{
			// First we clear the last result
			ClearValidationResult();

			// We create a new validation collection
			XmlSchemaCollection xsdCol = new XmlSchemaCollection();
			
			// After we copy our XSD document inside it
			xsdCol.Add("", xsdDoc);

			// Then we copy our XML text into an XmlTextReader
			// We pass a StringReader over the document's markup, so
			// every character reaches the reader as it is in the
			// XmlDocument, whatever encoding its declaration names
			XmlTextReader xmlReader = new XmlTextReader(
				new StringReader (
					xmlDoc.OuterXml
					)
				);
			// With no resolver, external entities and DTDs referenced by the document are never
			// fetched while it is read.
			xmlReader.XmlResolver = null;

			// Then we create a ValidatingReader based on our XmlReader
			XmlValidatingReader vldReader = new XmlValidatingReader(xmlReader);
			// The validating reader gets its own null resolver, so schema validation also never
			// loads external resources.
			vldReader.XmlResolver = null;

			// After we register the validation schema collection inside it
			vldReader.Schemas.Add(xsdCol);

			// We define an event handler for call-back from the reader
			vldReader.ValidationEventHandler += 
				new ValidationEventHandler(ValidationErrorHandler);

			// Now we  try to read the XmlStream
			// If the document has errors an event handler
			// will be called and the validationMessage
			// will be set
			while (vldReader.Read()){};

			// we close the stream because we don't need it anymore
			vldReader.Close();

			return ! LastValidationFailed;
		}

		#endregion

		#region Properties

		public string LastValidationMessage
		{
			get
			{
				return validationMessage;
			}
		}

		public bool LastValidationFailed
		{
			get
			{
				// An empty message means the last run raised no validation event.
				return (validationMessage != string.Empty);
			}
		}

		#endregion

		#region Private Methods

		// The event handler
		private void ValidationErrorHandler(object sender, ValidationEventArgs args)
		{
			// Each event overwrites the previous one, so only the last error or warning of the
			// pass is kept.
			validationMessage = args.Message;
		} 

		// To clear the last result 
		private void ClearValidationResult()
		{
			validationMessage = string.Empty;
		}

		#endregion
	}
}
