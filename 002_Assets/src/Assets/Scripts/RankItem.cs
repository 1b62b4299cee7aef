/*
 * Holds one ranking entry (owner, rank label, score and update value) that can be serialized to
 * and from an XML file.
 */
using System.IO;
using System.Xml.Serialization;

namespace Valtelor
{
    [XmlRootAttribute("RankItem")]
    public class RankItem
    {

        [XmlElement("owner", typeof(OwnerResponse))]
        public OwnerResponse owner = new OwnerResponse();

        [XmlElement("rank", typeof(string))]
        public string rank { get { return returnEmptyStringIfNull(_rank); } set { _rank = value; } }
        /// <summary>
        /// Objects loaded from XML without a rank element keep "unranked".
        /// </summary>
        private string _rank = "unranked";

        [XmlElement("scoreValue", typeof(long))]
        public long scoreValue { get; set; }

        [XmlElement("updated", typeof(long))]
        public long updated { get; set; }

        // Save data to XML file
        public void Save(string path)
        {
            var serializer = new XmlSerializer(typeof(RankItem));
            using (var stream = new FileStream(path, FileMode.Create))
            {
                serializer.Serialize(stream, this);
            }
        }

        // Load data from an XML file create an instance of RankItem class from data
        public static RankItem Load(string path)
        {
            var serializer = new XmlSerializer(typeof(RankItem));
            using (var stream = new FileStream(path, FileMode.Open))
            {
                return serializer.Deserialize(stream) as RankItem;
            }
        }

        private string returnEmptyStringIfNull(string toCheck)
        {
            if (toCheck == null)
                return string.Empty;
            else
                return toCheck;
        }
    }
}
