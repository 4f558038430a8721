/*
 * Returns the text before the first dot of Application.version, so "2.5.1" gives "2"; a version
 * without a dot throws ApplicationException.
 */
using System;
using UnityEngine;

namespace EvtaRio.Library
{

    public class VersionUtility
    {
        public static string GetMajorVersion()
        {
            string[] splits = Application.version.Split('.');
            if (splits == null || splits.Length <= 1)
            {
                throw new ApplicationException("Application version format need match '[major].[minor]'");
            }
            return splits[0];
        }
    }
}
