/*
 * Describes outcomes of service calls: each status value has one shared static instance carrying a
 * localized description, and GetStatusInfo maps a status to its instance. OnlineRecord pairs a
 * date with a user name.
 */
using System;
using System.Linq;

namespace FO.Online
{
    /// <summary>
    /// Статус сервиса
    /// </summary>
    public class ServiceStatusInfo
    {  
        /// <summary>
        /// The returned objects are shared, so setting ExceptionString or Description on one
        /// changes it for every later caller.
        /// </summary>
        public static ServiceStatusInfo GetStatusInfo(ServiceStatus status)
        {
            // Statuses absent from _infos, including Unknown itself, fall back to the Unknown
            // instance.
            ServiceStatusInfo result = _infos.Where(i => i.Status == status).FirstOrDefault();
            if (result == null)
                result = Unknown;
            return result;
        }

        public static ServiceStatusInfo Unknown 
            = new ServiceStatusInfo(ServiceStatus.Unknown) { Description = Resources.errStatusUnknown };
        public static ServiceStatusInfo OK 
            = new ServiceStatusInfo(ServiceStatus.OK) { Description = Resources.errStatusOK };
        public static ServiceStatusInfo SecurityError 
            = new ServiceStatusInfo(ServiceStatus.SecurityError) { Description = Resources.errStatusSecurityError };
        public static ServiceStatusInfo LicenceError 
            = new ServiceStatusInfo(ServiceStatus.LicenceError) { Description = Resources.errStatusLicenceError };
        public static ServiceStatusInfo Exception 
            = new ServiceStatusInfo(ServiceStatus.Exception) { Description = Resources.errStatusException };
        public static ServiceStatusInfo UnregisteredOrg 
            = new ServiceStatusInfo(ServiceStatus.UnregisteredOrg) { Description = Resources.errStatusUnregisteredOrg };
        public static ServiceStatusInfo AppError 
            = new ServiceStatusInfo(ServiceStatus.AppError) { Description = Resources.errStatusAppError };
        public static ServiceStatusInfo WrongYear
            = new ServiceStatusInfo(ServiceStatus.WrongYear) { Description = Resources.errStatusWrongYear };
        
        /// <summary>
        /// Static fields initialize in textual order, so this array must stay below the instances
        /// it lists; placed above them it would hold nulls.
        /// </summary>
        private static ServiceStatusInfo[] _infos = new []{ OK, SecurityError, LicenceError, Exception, UnregisteredOrg, AppError, WrongYear };

        /// <summary>
        /// A parameterless instance starts as Unknown with no description.
        /// </summary>
        public ServiceStatusInfo()
        {
            Status = ServiceStatus.Unknown;
        }

        public ServiceStatusInfo(ServiceStatus status)
        {
            Status = status;
        }

        public ServiceStatus Status { get; set; }

        public string Description { get; set; }

        public string ExceptionString { get; set; }
    }

    public class OnlineRecord
    {       
        public DateTime Date { get; set; }

        public string UserName { get; set; }
    }
}
