/*
 * Three flags that choose which outcomes of an operation send mail.
 */
namespace Solrovan.Actions
{
    public interface IMailNotify
    {
        bool MailSendOnSuccess { get; }
        bool MailSendOnFail { get; }
        bool MailSendOnWithoutEffect { get; }
    }
}
