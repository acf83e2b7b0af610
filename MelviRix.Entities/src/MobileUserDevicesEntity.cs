/*
 * Device record for a user: device id, info, OS and brand, plus the PIN, a token and the token's
 * date, and a mobile-user flag.
 */
using System;
using System.Resources;
 
using MelviRix.Entities;
 

namespace MelviRix.Entities 
{
    public class MobileUserDevicesEntity : BaseEntity
    {
        public int UserId { get; set; }
        public string DeviceInfo { get; set; }
        public string DeviceId { get; set; }
        public string PIN { get; set; }
        public string Token { get; set; }
        public DateTime TokenDate { get; set; }
        public bool IsMobileUser { get; set; }
        public string DeviceOS { get; set; }
        public string DeviceBrand { get; set; }
    }
}
