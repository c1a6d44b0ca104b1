/*
 * Plain data holder for one backup entry: a date, a user name and a backup file name.
 */
using System;

namespace FO.Backup
{
    public class BackupRecord
    {
        public DateTime    Date         { get; set; }
        public string      UserName     { get; set; }
        public string      BackupFile   { get; set; }

        public BackupRecord()
        {
        }

    }
}
