/*
 * Reads framework settings from an XML file whose root element is named "configuration", and can
 * write them back out as a string through the same XmlSerializer mapping. The path constructor
 * deserializes the file into a temporary Config and copies its four flags and its Triad array onto
 * the instance being built. Serialize goes the other way: it writes the object into a memory
 * buffer and decodes the bytes as UTF-8.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using NMvp.Exceptions;

namespace NMvp.Configuration
{
    [XmlRoot("configuration")]
    [Serializable]
    public class Config
    {

        /// <summary>
        /// XmlSerializer calls this constructor when it builds the temporary instance, so it must
        /// stay public and take no arguments; it leaves every flag false and the Triad array null.
        /// </summary>
        public Config()
        { }
       
        public Config(string path)
        {
            FileStream readFileStream = null;

            try
            {                
                // throw an appropriate exception if the file doesn't exist
                if (!File.Exists(path))
                {
                    // The file is checked before any stream is opened, so the finally block sees a
                    // null stream and has nothing to close.
                    throw new ConfigurationFileNotFoundException();
                }

                readFileStream = File.OpenRead(path);                

                // Create an instance of the xml serializer
                XmlSerializer ser = new XmlSerializer(typeof(Config));

                XmlReaderSettings settings = new XmlReaderSettings();
                // These two settings make the reader reject a document that has a DTD and resolve
                // no external resources while parsing.
                settings.ProhibitDtd = true;
                settings.XmlResolver = null;
                XmlReader reader = XmlReader.Create(readFileStream, settings);

                // Deserialize the file returned
                Config val = (Config)(ser.Deserialize(reader));

                // The serializer returns a separate object, so each value is copied across by
                // hand; the array is shared by reference rather than duplicated.
                this.presentersMustOverrideInit = val.presentersMustOverrideInit;
                this.onlyProcessCurrentCathegory = val.onlyProcessCurrentCathegory;
                this.presentersMustOverrideLoad = val.presentersMustOverrideLoad;
                this.presentersMustOverrideSave = val.presentersMustOverrideSave;
                this.presenterViewItems = val.presenterViewItems;
            }
            catch { throw; }
            finally
            {
                // This runs whether deserialization succeeds or throws, so the file handle is
                // released either way.
                if (readFileStream != null)
                {
                    readFileStream.Close();
                    readFileStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Converts a config back into a string
        /// </summary>
        /// <returns>A serialized string</returns>
        public string Serialize()
        {
            MemoryStream stream = new MemoryStream();
            XmlSerializer s = new XmlSerializer(typeof(Config));
            XmlTextWriter w = new XmlTextWriter(stream, Encoding.UTF8);

            s.Serialize(w, this);
            stream = (MemoryStream)w.BaseStream;

            return UTF8ByteArrayToString(stream.ToArray());
        }

        /// <summary>
        /// Converts a UTF8 byte array to a string
        /// </summary>
        /// <returns>The string decoded from the UTF8 byte array</returns>
        private static String UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            String constructedString = encoding.GetString(characters);
            return (constructedString);
        }

        /// <summary>
        /// Each flag maps to an attribute on the root element, for example
        /// presentersMustOverrideInit="true"; an attribute that is absent leaves the flag false.
        /// </summary>
        private bool presentersMustOverrideInit = false;
        [XmlAttribute("presentersMustOverrideInit")]
        public bool PresentersMustOverrideInit
        {
            get { return presentersMustOverrideInit; }
            set { presentersMustOverrideInit = value; }
        }

        private bool presentersMustOverrideLoad;
        [XmlAttribute("presentersMustOverrideLoad")]
        public bool PresentersMustOverrideLoad
        {
            get { return presentersMustOverrideLoad; }
            set { presentersMustOverrideLoad = value; }
        }

        private bool presentersMustOverrideSave;
        [XmlAttribute("presentersMustOverrideSave")]
        public bool PresentersMustOverrideSave
        {
            get { return presentersMustOverrideSave; }
            set { presentersMustOverrideSave = value; }
        }

        private bool onlyProcessCurrentCathegory;
        [XmlAttribute("onlyProcessCurrentCathegory")]
        public bool OnlyProcessCurrentCathegory
        {
            get { return onlyProcessCurrentCathegory; }
            set { onlyProcessCurrentCathegory = value; }
        }

        private PresenterView[] presenterViewItems;
        /// <summary>
        /// The items are read from a "Triads" element holding one "Triad" child per entry; if that
        /// element is absent the property stays null.
        /// </summary>
        [XmlArray("Triads"), XmlArrayItem("Triad")]
        public PresenterView[]  PresenterViewItems
        {
            get { return presenterViewItems; }
            set { presenterViewItems = value; }
        }
    }
}
