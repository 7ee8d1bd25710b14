/*
 * Represents one job listing, filled from a jsonJobListItem through itemBase.loadFromJson. The
 * listing carries only type IDs. loadTypen must be called afterwards with the jsonJobs filter list
 * to turn them into ID and label pairs, which getSubTitle then joins into the subtitle.
 * loadJsonData clears those pairs on every load, so labels from an earlier load do not carry over.
 */
using zentero.data.json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace zentero.data.sql
{
    public class jobListItem : itemBase
    {
        private string _Bezeichnung;
        public string Bezeichnung { get { return _Bezeichnung; } set { SetProperty(ref _Bezeichnung, value); } }
        private string _Teaser;
        public string Teaser { get { return _Teaser; } set { SetProperty(ref _Teaser, value); } }
        private string _FirmenName;
        public string FirmenName { get { return _FirmenName; } set { SetProperty(ref _FirmenName, value); } }
        private DateTime _Datum;
        public DateTime Datum { get { return _Datum; } set { SetProperty(ref _Datum, value); } }
        private string _Ortname;
        public string Ortname { get { return _Ortname; } set { SetProperty(ref _Ortname, value); } }
        private string _DetailUrl;
        public string DetailUrl { get { return _DetailUrl; } set { SetProperty(ref _DetailUrl, value); } }
        private List<KeyValuePair<int, string>> _jobTyps;
        public List<KeyValuePair<int, string>> JobTyps { get { return _jobTyps; } set { SetProperty(ref _jobTyps, value); } }
        private List<int> _TypIds;
        public List<int> TypIds { get { return _TypIds; } set { SetProperty(ref _TypIds, value); } }
        private string _ProviderLogoUrl;
        public string ProviderLogoUrl { get { return _ProviderLogoUrl; } set { SetProperty(ref _ProviderLogoUrl, value); } }
        private int _DatenquelleId;
        public int DatenquelleId { get { return _DatenquelleId; } set { SetProperty(ref _DatenquelleId, value); } }


        protected override string getTitle()
        {
            return Bezeichnung;
        }

        /// <summary>
        /// Joins the labels in JobTyps order, writing ", " before every entry except the first, so
        /// labels "A" and "B" give "A, B". Before loadTypen runs, JobTyps is null and the result is
        /// empty, which hides the subtitle.
        /// </summary>
        protected override string getSubTitle()
        {
            StringBuilder sb = new StringBuilder();
            if (JobTyps != null)
            {
                foreach (var typ in JobTyps)
                {
                    sb.AppendFormat("{0}{1}", sb.Length > 0 ? ", " : "", typ.Value);
                }
            }
            return sb.ToString();
        }

        protected override string getImage()
        {
            return ProviderLogoUrl;
        }

        /// <summary>
        /// Builds a new list in TypIds order, keeping the first filter entry for each ID and
        /// skipping IDs without a match; a duplicated ID gives a duplicated pair. With null or
        /// empty TypIds the existing JobTyps is left as it is. jobs.filter must be non-null.
        /// </summary>
        public void loadTypen(jsonJobs jobs)
        {
            if (TypIds != null && TypIds.Count > 0)
            {
                JobTyps = new List<KeyValuePair<int, string>>();
                foreach (var typ in TypIds)
                {
                    var jobTyp = jobs.filter.Where(x => x.typid == typ).FirstOrDefault();
                    if (jobTyp != null)
                    {
                        JobTyps.Add(new KeyValuePair<int, string>(jobTyp.typid, jobTyp.bez));
                    }
                }
            }
        }

        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonJobListItem)
            {
                var _source = (source as jsonJobListItem);
                
                this.Datum = _source.datum;
                this.Bezeichnung = _source.bez;
                this.Teaser = _source.teaser;
                this.FirmenName = _source.firmenName;
                this.Ortname = _source.ortname;
                this.DetailUrl = _source.link;
                this.TypIds = _source.typids;
                this.ProviderLogoUrl = _source.providerlogourl;
                this.DatenquelleId = _source.datenquelleId;
                // Reset so that getSubTitle shows nothing until loadTypen resolves the newly
                // loaded TypIds.
                this.JobTyps = null;
                return true;
            }
            return false;
        }
    }

}
