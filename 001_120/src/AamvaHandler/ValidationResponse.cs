/*
 * Wraps one service reply: success flag, message, error list, charge category, customer info and
 * the per-field check result, filled by JSON deserialization.
 */
using System.Collections.Generic;

namespace AamvaHandler
{
    public class ValidationResponse
    {
        public bool SuccessfulRequest { get; set; }
        public string ResponseMessage { get; set; }
        public AamvaCheckResult AamvaCheckResult { get; set; }
        public List<string> Errors { get; set; }
        public int ChargeCategory { get; set; }
        public CustomerInfo CustomerInfo { get; set; }
    }
}
