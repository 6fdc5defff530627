/*
 * Maps an address-book XML document, a root holding repeated contact elements with name and email
 * children, onto two classes through XmlSerializer. Main reads ../xml/contact.xml into them,
 * prints the first contact's name and email if there is one, and then writes the loaded object
 * back out to ../xml/output.xml.
 */
namespace contact
{
    using global::System;
    using global::System.IO;
    using global::System.Xml;
    using global::System.Xml.Serialization;

    /// <summary>
    /// The XmlElement attribute on the array below makes each contact a direct child of the root,
    /// with no wrapping element around the list.
    /// </summary>
    [XmlRoot(Namespace = "", IsNullable = false)]
    [XmlType(Namespace = "")]
    public class addressBook
    {
        // Note that if the member is an array, 
        // you need to put a @[]@ after the type
        [XmlElement("contact", typeof(contact))]
        public contact[] contact;

        // Use the accessor methods or properties to get to the members
        public contact[] getContact()
        {
            return contact;
        }
        
        public void setContact(contact[] param)
        {
            this.contact = param;
        }
        
        /// <summary>
        /// Marked XmlIgnore so that the serializer reads and writes the data only through the
        /// public field, not a second time through this property.
        /// </summary>
        [XmlIgnore]
        public contact[] Contact
        {
            set {this.contact=value;}
            get {return contact;}
        }
    } // end class addressBook

    [XmlRoot(Namespace = "", IsNullable = false)]
    [XmlType(Namespace = "")]
    public class contact
    {
        /// <summary>
        /// If the document has no name or email element, the matching field stays null.
        /// </summary>
        [XmlElement("name")]
        public string name;

        [XmlElement("email")]
        public string email;

        public string getName()
        {
            return name;
        }
        
        public void setName(string param)
        {
            name = param;
        }

        public string getEmail()
        {
            return email;
        }

        public void setEmail(string param)
        {
            email = param;
        }
        
        [XmlIgnore]
        public string Name
        {
            set {name=value;}
            get {return name;}
        }

        [XmlIgnore]
        public string Email
        {
            set {email=value;}
            get {return email;}
        }
    } // end class contact

    class Test
    {
            [STAThread]
            static void Main(string[] args) {
                string fileName				= "../xml/contact.xml";
		using TextReader tr 				= new StreamReader(fileName);
		XmlSerializer serializer 	= new XmlSerializer(typeof(addressBook));
		XmlReaderSettings settings	= new XmlReaderSettings();
		// With DTDs prohibited and no resolver, a document that contains a DTD raises an
		// exception, and no external resources are fetched while parsing.
		settings.DtdProcessing		= DtdProcessing.Prohibit;
		settings.XmlResolver		= null;
		
		addressBook serializeables	= (addressBook)serializer.Deserialize(XmlReader.Create(tr, settings));
		
		if (serializeables != null) {
		    Console.WriteLine("loaded the xml successfull");
		    // Both checks are needed, because the array can be null or empty when the document has
		    // no contact elements.
		    if (serializeables.contact != null && serializeables.contact.Length > 0) {
		        Console.WriteLine("name: " + serializeables.contact[0].name);
		        Console.WriteLine("email: " + serializeables.contact[0].Email);
		    }
		} else {
		   Console.WriteLine("failed to load the xml"); 
                }
		// Passing false to the StreamWriter below replaces any existing output file instead of
		// appending to it.
		string fileNameOut = "../xml/output.xml";
		//write the datatype to xml.
		StreamWriter streamWriter = new StreamWriter(fileNameOut, false);
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(addressBook));
		
		xmlSerializer.Serialize(streamWriter, serializeables);
		streamWriter.Close();
            }
    }
    
} // end namespace
