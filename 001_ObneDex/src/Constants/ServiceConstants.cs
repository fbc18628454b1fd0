/*
 * Holds the relative service addresses. ServiceHelper.GetAddress fills each {0}, {1} placeholder
 * with string.Format and resolves the result against BaseUrl. The login page formats PilotByEmail
 * and PilotMonthList, and AuthenticationHelper posts its login form to Token.
 */
using System;

namespace ObneDex.Constants
{
    /// <summary>
    /// Addresses of the ObneDex web service. Each call is relative to BaseUrl, shaped like the
    /// links the service hands back, and formatted with the caller's arguments in order.
    /// </summary>
    public static class ServiceConstants
    {
        /// <summary>
        /// Read once, when the class is first used, so changing OBNEDEX_SERVICE_URL afterwards has
        /// no effect. A base ending in a path should end in a slash: new Uri(base, relative) drops
        /// the last segment of a base without one, so ".../api" plus "token" resolves to "/token".
        /// </summary>
        public static readonly string BaseUrl = Environment.GetEnvironmentVariable("OBNEDEX_SERVICE_URL") ?? "https://api.pilot-earnings.example/";

        /// <summary>
        /// No placeholders: GetAddress skips string.Format when no args are given, so this is used
        /// as it stands.
        /// </summary>
        public const string Token = "token";
        /// <summary>
        /// string.Format inserts the e-mail as it is, so the caller must escape it. NewLoginPage
        /// does this with Uri.EscapeDataString, so a '+' or '&amp;' can't change the query.
        /// </summary>
        public const string PilotByEmail = "GET_PilotByEmail_?email={0}";
        public const string GetDeviceModeColorMappings = "GET_DeviceModeColorMappings_";
        /// <summary>
        /// isAdmin is filled from a bool, which string.Format writes as "True" or "False".
        /// </summary>
        public const string PilotMonthList = "GET_PilotMonthList_?pilotID={0}&isAdmin={1}";
        public const string PilotList = "GET_PilotList_";
        public const string GetPilotMarketingMessage = "GET_PilotMarketingMessage_?pilotID={0}";
        /// <summary>
        /// Both passwords are inserted unescaped, so the caller must escape any '&amp;', '=' or '+'
        /// they contain.
        /// </summary>
        public const string ChangeCompanyPassword = "GET_ChangeCompanyPassword_?pilotID={0}&companyPassword={1}&decsPassword={2}";
        public const string ChangeUnionPassword = "GET_ChangeUnionPassword_?pilotID={0}&unionPassword={1}";
        public const string ForgotPasswordSendVerificationCode = "GET_ForgotPasswordSendVerificationCode_?email={0}";
        public const string ForgotPasswordVerifyCode = "GET_ForgotPasswordVerifyCode_?email={0}&code={1}";
        /// <summary>
        /// ForgotPasswordService posts a JSON body here and uses its args for the body, not the
        /// address.
        /// </summary>
        public const string ForgotPassword = "POST_ForgotPassword_";
        public const string SummaryItems = "GET_Summary_Item_?seqLegID={0}&month={1}";

        /// <summary>
        /// Every detail address takes seqLegID first and month second, in that order.
        /// </summary>
        public const string GetFlightDetails = "GET_FlightDetails_?seqLegID={0}&month={1}";
        public const string GetDutyPeriod = "GET_DutyPeriod_?seqLegID={0}&month={1}";
        public const string GetDutyPeriodSupp = "GET_DutyPeriodSupp_?seqLegID={0}&month={1}";
        public const string GetSequence = "GET_Sequence_?seqLegID={0}&month={1}";
        public const string GetSequenceSupp = "GET_SequenceSupp_?seqLegID={0}&month={1}";
        public const string RoSequence = "GET_RoSequence_?seqLegID={0}&month={1}";
        public const string RoSequenceSupp = "GET_RoSequenceSupp_?seqLegID={0}&month={1}";
        public const string GuaranteeDutyPeriods = "GET_GuaranteeDutyPeriods_?seqLegID={0}&month={1}";
        public const string GuaranteeGTime = "GET_GuaranteeGTime_?seqLegID={0}&month={1}";
        public const string GuaranteeFTime = "GET_GuaranteeFTime_?seqLegID={0}&month={1}";
        public const string HybridROSequence = "GET_HybridROSequence_?seqLegID={0}&month={1}";
        public const string HybridSequence = "GET_HybridSequence_?seqLegID={0}&month={1}";
        public const string TrainingMealsNoTax = "GET_TrainingMealsNoTax_?seqLegID={0}&month={1}";
        public const string TrainingMealsTax = "GET_TrainingMealsTax_?seqLegID={0}&month={1}";
    }
}
