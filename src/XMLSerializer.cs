/*
 * Reads and writes a LanguageDataPool as an XML file whose folder and name are fixed at
 * construction. LoadXML returns null when the file does not exist; otherwise it parses the whole
 * text with XmlSerializer. CreateXML serializes the object it is given and replaces the file. Both
 * methods join folder and name with an added slash.
 */
using System.IO;
using System.Runtime.Serialization.Formatters; 
using System.Text;
using System.Xml;
using System.Xml.Serialization; 

public class XMLSerializer
{
	private string fileLocation;
	private string fileName;
	
	public XMLSerializer(string fileLocation, string fileName) {
		this.fileLocation = fileLocation;
		this.fileName = fileName;
	}
	
	private  string UTF8ByteArrayToString(byte[] characters) 
	{
		UTF8Encoding encoding = new UTF8Encoding();
		string constructedString = encoding.GetString(characters);
		return ( constructedString );
	}
	
	private byte[] StringToUTF8ByteArray(string pXmlString)
	 { 
		UTF8Encoding encoding = new UTF8Encoding(); 
		byte[] byteArray = encoding.GetBytes(pXmlString); 
		return byteArray; 
	} 
     
    // Here we serialize the language data pool 
	private string SerializeObject(object pObject) 
	{ 
        string XmlizedString = null; 
        MemoryStream memoryStream = new MemoryStream(); 
        // The serializer is bound to LanguageDataPool, so passing CreateXML an object of any other
        // type makes Serialize throw InvalidOperationException.
        XmlSerializer xs = new XmlSerializer(typeof(LanguageDataPool)); 
        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8); 
        xs.Serialize(xmlTextWriter, pObject); 
        memoryStream = (MemoryStream)xmlTextWriter.BaseStream; 
        XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray()); 
        return XmlizedString; 
	} 
     
    // Here we deserialize it back into its original form 
	private object DeserializeObject(string pXmlizedString) 
	{ 
		XmlSerializer xs = new XmlSerializer(typeof(LanguageDataPool)); 
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString)); 
		XmlTextReader xmlTextReader = new XmlTextReader(memoryStream);
		// A null resolver keeps parsing from loading external DTDs or entities.
		xmlTextReader.XmlResolver = null;
		return xs.Deserialize(xmlTextReader); 
	} 
     
	// Finally our save and load methods 
	public void CreateXML(object data) 
	{ 
        string p = SerializeObject(data);
		StreamWriter writer; 
		// Languages and MiscLoader pass folders that end in a slash, so this path contains two
		// slashes in a row.
		FileInfo t = new FileInfo(fileLocation + "/" + fileName);
		if(!t.Exists) 
		{ 
			writer = t.CreateText();
		} else 
		{
			t.Delete();
			writer = t.CreateText(); 
		}
		writer.Write(p); 
		writer.Close(); 
	} 
	
	public LanguageDataPool LoadXML() { 
		// A missing file returns null. Malformed XML makes Deserialize throw, and the exception
		// reaches the caller's Awake.
		if(File.Exists(fileLocation + "/" + fileName)) 
		{
            StreamReader r = File.OpenText(fileLocation + "/" + fileName);
            // The whole file is read into a string, then encoded back to UTF-8 bytes for the XML
            // reader.
            string _info = r.ReadToEnd(); 
            r.Close(); 
            LanguageDataPool returnData = (LanguageDataPool) DeserializeObject(_info); 
			return returnData;
        }
		return null;
	}
}
