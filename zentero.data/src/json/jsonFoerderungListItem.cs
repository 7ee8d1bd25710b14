/*
 * Holds one list entry as a data contract: each [DataMember] property is serialized under its own
 * property name, and every setter routes through SetProperty inherited from jsonDataItem.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
  [DataContract]
  public class jsonFoerderungListItem : jsonDataItem
  {
    string _bez = string.Empty;
    string _branchenid = string.Empty;
    /// <summary>
    /// Neither list is created here, so personen and formulare are null until assigned or
    /// deserialized, unlike the string fields, which start empty.
    /// </summary>
    List<jsonFuehrungsPersonListItem> _personen;
    List<jsonFormularListItem> _formulare;

    string _datei = string.Empty;
    string _dateibez = string.Empty;
    string _dateisize = string.Empty;
    string _dateiextension = string.Empty;

    [DataMember]
    public string bez { get { return _bez; } set { SetProperty(ref _bez, value); } }

    /// <summary>
    /// Serialized under the name text but stored in _branchenid.
    /// </summary>
    [DataMember]
    public string text { get { return _branchenid; } set { SetProperty(ref _branchenid, value); } }

    [DataMember]
    public List<jsonFuehrungsPersonListItem> personen { get { return _personen; } set { SetProperty(ref _personen, value); } }

    [DataMember]
    public List<jsonFormularListItem> formulare { get { return _formulare; } set { SetProperty(ref _formulare, value); } }

    [DataMember]
    public string datei { get { return _datei; } set { SetProperty(ref _datei, value); } }
    [DataMember]
    public string dateibez { get { return _dateibez; } set { SetProperty(ref _dateibez, value); } }
    [DataMember]
    public string dateisize { get { return _dateisize; } set { SetProperty(ref _dateisize, value); } }
    [DataMember]
    public string dateiextension { get { return _dateiextension; } set { SetProperty(ref _dateiextension, value); } }
  }
}
