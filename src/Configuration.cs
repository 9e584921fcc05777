/*
 * Keeps user settings as public fields and stores them as XML in a file in the current working
 * directory. Saving serializes this instance, while loading starts from the constructor defaults
 * and returns them unchanged if reading or parsing fails; both directions ignore errors silently.
 */
using System.Xml.Serialization;
using System.Windows.Forms;
using System.IO;

namespace Telvetia {
    public class Configuration {
        public FormWindowState windowstate;
        public bool autosave;
        public bool keepundofiles;
        public bool autosavealt;
        public bool subfolder;
        public int levelssource;
        public int levelschannel;
        public int levelspoints;
        public int levelsdivision;
        /// <summary>
        /// XmlSerializer also calls this constructor on load, so settings missing from the file
        /// keep these values.
        /// </summary>
        public Configuration() { // config inicial
            windowstate=FormWindowState.Normal;
            autosave=true;
            keepundofiles=true;
            autosavealt=false;
            subfolder=false;
            levelssource=1;
            levelschannel=1;
            levelspoints=16;
            levelsdivision=8;
        }
        public void SaveXMLConfig() {
            try  {
                XmlSerializer xser=new XmlSerializer(typeof(Configuration));
                // The relative name resolves against the process's current directory, not the
                // executable's folder.
                StreamWriter stream=new StreamWriter("png-telvetia.xml");
                xser.Serialize(stream,this);
                stream.Close();
            } catch {}
        }
        public static Configuration LoadXMLConfig() {
            // Returned as is when the file is absent or invalid.
            Configuration newconfig=new Configuration();
            try {
                XmlSerializer xser=new XmlSerializer(typeof(Configuration));
                using(StreamReader stream=new StreamReader("png-telvetia.xml")){
                    newconfig=(Configuration)xser.Deserialize(stream);
                }
            } catch {}
            return newconfig;
        }
    }
}
