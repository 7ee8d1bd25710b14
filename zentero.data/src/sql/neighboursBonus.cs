/*
 * Two placeholder item types. Their itemBase overrides return null for the title, subtitle and
 * image. Their loadJsonData reports success for any source without reading from it.
 */
using System;
using zentero.data.json;
using SQLite;

namespace zentero.data.sql
{
    public class neighboursBonus : itemBase
    {
        protected override string getImage()
        {
            return null;
        }

        protected override string getSubTitle()
        {
            return null;
        }

        protected override string getTitle()
        {
            return null;
        }

        /// <summary>
        /// Returns true for any source, null or unrelated included, since nothing is read or
        /// stored.
        /// </summary>
        protected override Boolean loadJsonData(Boolean jsonIsList, jsonDataItem source)
        {
            return true;
        }
    }

    public class neighboursBonusGemeinde : itemBase
    {
        protected override string getImage()
        {
            return null;
        }

        protected override string getSubTitle()
        {
            return null;
        }

        protected override string getTitle()
        {
            return null;
        }

        protected override Boolean loadJsonData(Boolean jsonIsList, jsonDataItem source)
        {
            return true;
        }
    }
}
