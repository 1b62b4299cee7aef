/*
 * The offers held in a wallet; offers stays null when the XML lacks them.
 */
using System;
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("WalletResponse")]
public class WalletResponse : DefaultGSONResponse
{
    [XmlArray("offers")]
    public OfferResponse[] offers = null;
    
    public WalletResponse() : base()
    {
        
    }
}
