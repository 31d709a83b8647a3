/*
 * Carries the four parts of an email message and copies them to and from an IValueContainer under
 * the keys from, to, subject and body. SaveTo and LoadFrom use the same four keys, so whatever
 * SaveTo writes, LoadFrom reads back into the matching field.
 */
namespace Solrovan.Email
{
    public struct EmailParams
    {
        public string From;
        public string To;
        public string Subject;
        public string Body;

        public EmailParams(string from, string to, string subject, string body)
        {
            From = from;
            To = to;
            Subject = subject;
            Body = body;
        }
    }

    public static class EmailHelper
    {
        public static void SaveTo(IValueContainer dst, EmailParams email_params)
        {
            // Null fields are handed to SetValue as they are.
            dst.SetValue("from", email_params.From);
            dst.SetValue("to", email_params.To);
            dst.SetValue("subject", email_params.Subject);
            dst.SetValue("body", email_params.Body);
        }

        /// <summary>
        /// Missing values keep the defaults; values that are present are converted with ToString.
        /// </summary>
        public static EmailParams LoadFrom(IValueContainer src, EmailParams default_params)
        {
            // EmailParams is a struct, so res is a copy and the caller's default_params is left
            // unchanged.
            var res = default_params;
            res.From = src.GetValue("from")?.ToString() ?? res.From;
            res.To = src.GetValue("to")?.ToString() ?? res.To;
            res.Subject = src.GetValue("subject")?.ToString() ?? res.Subject;
            res.Body = src.GetValue("body")?.ToString() ?? res.Body;
            return res;
        }
    }
}
