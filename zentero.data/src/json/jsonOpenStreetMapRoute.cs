/*
 * Maps a routing response that has a status code and a list of routes. Each route holds a geometry
 * string, a weight with its weight name, a duration and a distance. The DataMember names fix the
 * serialized keys, so weightName is read from and written to weight_name while the other members
 * keep their own names. Route is nested and derives from jsonDataItem like the outer class, so
 * both store their values through SetProperty.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContractAttribute]
    public class jsonOpenStreetMapRoute : jsonDataItem
    {
		private string _code;
		private List<Route> _routes;
        
		[DataMember(Name = "code")]
        public string code
        {
            get { return _code; }
            set
            {
                SetProperty<string>(ref _code, value); 
            }
        }
        
		/// <summary>
		/// routes is null until it is assigned, so callers need a null check before they index the
		/// first route.
		/// </summary>
		[DataMember(Name = "routes")]
        public List<Route> routes
        {
            get { return _routes; }
            set
            {
                SetProperty<List<Route>>(ref _routes, value); 
            }
        }
        
        public class Route : jsonDataItem
        {
		private string _geometry;
		private string _weightName;
		private double _weight = 0;
		private double _duration = 0;
		/// <summary>
		/// distance is a long while weight and duration are doubles, so distance holds whole
		/// numbers only.
		/// </summary>
		private long _distance = 0;

		[DataMember(Name = "geometry")]
        public string geometry
        {
            get { return _geometry; }
            set
            {
                SetProperty<string>(ref _geometry, value); 
            }
        }
        
		[DataMember(Name = "weight_name")]
        public string weightName
        {
            get { return _weightName; }
            set
            {
                SetProperty<string>(ref _weightName, value); 
            }
        }
        
		[DataMember(Name = "weight")]
        public double weight
        {
            get { return _weight; }
            set
            {
                SetProperty<double>(ref _weight, value); 
            }
        }
        
		[DataMember(Name = "duration")]
        public double duration
        {
            get { return _duration; }
            set
            {
                SetProperty<double>(ref _duration, value); 
            }
        }
        
		[DataMember(Name = "distance")]
        public long distance
        {
            get { return _distance; }
            set
            {
                SetProperty<long>(ref _distance, value); 
            }
        }
        
        }
    }
}
