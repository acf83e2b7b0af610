/*
 * Record and job lookup results; Exception is -1, and NoJobApplicantDocuments and
 * NoApplicantDocument share 28, so they compare equal.
 */
using System;

namespace MelviRix.Common.Common
{
    public enum RecordsEnum
    {
        Successful = 0,
        Unsuccessful = 1,
        NetworkError = 2,
        UknownError = 3,
        RecordNotFound = 4,
        
        Exception = -1,
        NetworkTimeOut = 100,
        NoRecords = 20,
        NoJobsFound = 25,
        JobApplied = 26,
        NoJobApplicantDocuments = 28,
        NoApplicantDocument = 28
        
        
    }
}
