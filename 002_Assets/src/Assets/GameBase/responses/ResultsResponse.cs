/*
 * Adds no fields of its own; it only binds Save and Load to this type, so the base helpers work
 * with ResultsResponse.
 */
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("ResultsResponse")]
public class ResultsResponse : DefaultGSONResponse
{

    public ResultsResponse() : base()
    {
       
    }

    public override void Save(string path)
    {
        Save<ResultsResponse>(path);
    }

    public static new ResultsResponse Load(string path)
    {
        return BaseGSONResponse.Load<ResultsResponse>(path);
    }
}
