/*
 * Maps a jsonGemeindekartePermission onto four bindable string fields, with name as title,
 * description as subtitle and no image.
 */
using zentero.data.json;

namespace zentero.data.sql
{
    public class gemeindekartePermissionItem : itemBase
    {
        string _name;
        public string name { get { return _name; } set { SetProperty(ref _name, value); } }
        string _description;
        public string description { get { return _description; } set { SetProperty(ref _description, value); } }
        /// <summary>
        /// permissionType and action_id are copied as plain strings; nothing in this class
        /// interprets them.
        /// </summary>
        string _permissionType;
        public string permissionType { get { return _permissionType; } set { SetProperty(ref _permissionType, value); } }
        string _action_id;
        public string action_id { get { return _action_id; } set { SetProperty(ref _action_id, value); } }

        protected override string getTitle()
        {
            return name;
        }

        protected override string getSubTitle()
        {
            return description;
        }

        protected override string getImage()
        {
            return null;
        }

        /// <summary>
        /// Returns true only after copying all four fields from a jsonGemeindekartePermission. Any
        /// other source gives false and leaves the fields as they were.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonGemeindekartePermission)
            {
                jsonGemeindekartePermission jitem = source as jsonGemeindekartePermission;
                name = jitem.name;
                description = jitem.description;
                permissionType = jitem.permissionType;
                action_id = jitem.action_id;
                return true;
            }
            return false;
        }
    }
}
