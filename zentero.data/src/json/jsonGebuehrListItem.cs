/*
 * Holds one list entry as a data contract whose [DataMember] properties are serialized under their
 * property names, with each setter going through SetProperty inherited from jsonDataItem. Besides
 * bez, text, personen and the datei fields, it carries zustaendigkeit and zusatz references and
 * two groups of amount strings, one exklusive and one inklusive, each with a text, a value and a
 * zusatz value.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
  [DataContract]
  public class jsonGebuehrListItem : jsonDataItem
  {
    string _bez = string.Empty;
    string _text = string.Empty;
    /// <summary>
    /// Not created here, so personen is null until assigned or deserialized.
    /// </summary>
    List<jsonFuehrungsPersonListItem> _personen;

    string _datei = string.Empty;
    string _dateibez = string.Empty;
    string _dateisize = string.Empty;
    string _dateiextension = string.Empty;

    [DataMember]
    public string bez { get { return _bez; } set { SetProperty(ref _bez, value); } }

    [DataMember]
    public string text { get { return _text; } set { SetProperty(ref _text, value); } }

    [DataMember]
    public List<jsonFuehrungsPersonListItem> personen { get { return _personen; } set { SetProperty(ref _personen, value); } }

    [DataMember]
    public string datei { get { return _datei; } set { SetProperty(ref _datei, value); } }
    [DataMember]
    public string dateibez { get { return _dateibez; } set { SetProperty(ref _dateibez, value); } }
    [DataMember]
    public string dateisize { get { return _dateisize; } set { SetProperty(ref _dateisize, value); } }
    [DataMember]
    public string dateiextension { get { return _dateiextension; } set { SetProperty(ref _dateiextension, value); } }
    /// <summary>
    /// The int and bool fields start at 0 and false, so an unset zustaendigkeitonr or
    /// zusatzseiteOnr reads as 0 and nurzustaendigkeit reads as false.
    /// </summary>
    int _zustaendigkeitOnr;
    bool _nurzustaendigkeit;
    string _zustaendigkeitBez = string.Empty;
    int _zusatzseiteOnr;
    string _zusatzBez = string.Empty;

    /// <summary>
    /// Amounts are kept as strings, so this class does no numeric rounding or formatting; any
    /// parsing is left to the code that reads them.
    /// </summary>
    string _euroexclusiveText = string.Empty;
    string _euroexclusive = string.Empty;
    string _zusatzeuroexcl = string.Empty;

    string _euroinclusiveText = string.Empty;
    string _euroinclusive = string.Empty;
    string _zusatzeuroincl = string.Empty;
    bool _shownachkomma;

    [DataMember]
    public int zustaendigkeitonr { get { return _zustaendigkeitOnr; } set { SetProperty(ref _zustaendigkeitOnr, value); } }
    [DataMember]
    public bool nurzustaendigkeit { get { return _nurzustaendigkeit; } set { SetProperty(ref _nurzustaendigkeit, value); } }
    [DataMember]
    public string zustaendigkeitBez { get { return _zustaendigkeitBez; } set { SetProperty(ref _zustaendigkeitBez, value); } }

    [DataMember]
    public int zusatzseiteOnr { get { return _zusatzseiteOnr; } set { SetProperty(ref _zusatzseiteOnr, value); } }
    [DataMember]
    public string zusatzBez { get { return _zusatzBez; } set { SetProperty(ref _zusatzBez, value); } }

    /// <summary>
    /// The serialized names take the k spelling of the properties (euroinklusive, zusatzeuroinkl),
    /// not the c spelling of the backing fields, so JSON keys must match the property names.
    /// </summary>
    [DataMember]
    public string euroinklusivetext { get { return _euroinclusiveText; } set { SetProperty(ref _euroinclusiveText, value); } }
    [DataMember]
    public string euroinklusive { get { return _euroinclusive; } set { SetProperty(ref _euroinclusive, value); } }
    [DataMember]
    public string zusatzeuroinkl { get { return _zusatzeuroincl; } set { SetProperty(ref _zusatzeuroincl, value); } }

    [DataMember]
    public string euroexklusivetext { get { return _euroexclusiveText; } set { SetProperty(ref _euroexclusiveText, value); } }
    [DataMember]
    public string euroexklusive { get { return _euroexclusive; } set { SetProperty(ref _euroexclusive, value); } }
    [DataMember]
    public string zusatzeuroexkl { get { return _zusatzeuroexcl; } set { SetProperty(ref _zusatzeuroexcl, value); } }

    /// <summary>
    /// Defaults to false.
    /// </summary>
    [DataMember]
    public bool shownachkomma { get { return _shownachkomma; } set { SetProperty(ref _shownachkomma, value); } }
  }
}
