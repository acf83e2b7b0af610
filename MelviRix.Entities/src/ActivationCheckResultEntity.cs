/*
 * Activation check result holding user name, PIN, device and Guid strings alongside the message
 * and status code inherited from BaseEntity.
 */
using System;

namespace MelviRix.Entities
{
    public class ActivationCheckResultEntity : BaseEntity
    {
        public string UserName { get; set; }
        public string UserPin { get; set; }
        public string UserDevice { get; set; }
        public string Guid { get; set; }
    }
}
