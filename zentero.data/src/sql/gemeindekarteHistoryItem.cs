/*
 * Maps a jsonGemeindekarteHistory entry onto bindable name, result, time and date fields, showing
 * name as title, activity_result_desc as subtitle and no image.
 */
using System;
using zentero.data.json;

namespace zentero.data.sql
{
    public class gemeindekarteHistoryItem : itemBase
    {
        string _name;
        public string name { get { return _name; } set { SetProperty(ref _name, value); } }
        string _activity_result;
        public string activity_result { get { return _activity_result; } set { SetProperty(ref _activity_result, value); } }
        string _activity_result_desc;
        public string activity_result_desc { get { return _activity_result_desc; } set { SetProperty(ref _activity_result_desc, value); } }
        string _time;
        public string time { get { return _time; } set { SetProperty(ref _time, value); } }
        DateTime _date;
        public DateTime date { get { return _date; } set { SetProperty(ref _date, value); } }

        protected override string getTitle()
        {
            return name;
        }

        protected override string getSubTitle()
        {
            return activity_result_desc;
        }

        protected override string getImage()
        {
            return null;
        }

        /// <summary>
        /// Supplies date to itemBase as the value for date-based list views. The separate time
        /// string is not combined into it.
        /// </summary>
        protected override object getDateListViewDate()
        {
            return date;
        }

        /// <summary>
        /// Returns false and copies nothing for any source that is not a jsonGemeindekarteHistory;
        /// otherwise it overwrites all five fields.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonGemeindekarteHistory)
            {
                jsonGemeindekarteHistory jitem = source as jsonGemeindekarteHistory;
                name = jitem.name;
                activity_result = jitem.activity_result;
                activity_result_desc = jitem.activity_result_desc;
                time = jitem.time;
                date = jitem.date;
                return true;
            }
            return false;
        }
    }
}
