/*
 * Sends an HTML email over SMTP from a Unity component. Send lower-cases and validates the
 * recipient, can require its domain to be in Domens, picks the body, and starts a coroutine that
 * may attach a screenshot before calling SmtpClient.SendAsync. The completion callback can run off
 * the main thread, so its success and failure handlers are queued and run from Update.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Net.Security;
using System.Collections;
using System.Collections.Concurrent;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;
using System.IO;

public class SmtpMailModel: thelab.mvc.Model<App>
{
    public enum SecureProtocol
    {
        TLS = 0,
        SSL = 1
    }
    [SerializeField] SecureProtocol ProtocolUsed;
    [SerializeField, Header("SMTP")] string SMTP_Server = "smtp.gmail.com";
    [SerializeField] int SMTP_Port_TLS = 587;
    [SerializeField] int SMTP_Port_SSL = 465;

    /// <summary>
    /// The port follows the protocol choice. SSL stays enabled on the client in both cases.
    /// </summary>
    int SMTP_Port { get { return ProtocolUsed == SecureProtocol.TLS ? SMTP_Port_TLS : SMTP_Port_SSL; } }
    [Space] public string SMTP_User_Mail;
    public string SMTP_Password;

    [SerializeField, Multiline, Header("Message")] string _messageBody;
    [SerializeField] bool _usePreloadTextAsset;
    [SerializeField] TextAsset _bodyMessAsset;
    [SerializeField] string _messageSubject;
    [SerializeField] string _out;
    [SerializeField] bool _isScreenshotCapture;

    public List<string> Domens = new List<string>();//Все домены

    public bool IsValidEmailAddress(string email)
    {
        // The pattern has only lowercase letters, which is why Send lower-cases the address first.
        // The part after the final dot must be 2 to 6 letters or dots.
        Regex regex = new Regex(@"^([a-z0-9_\.-]+)@([a-z0-9_\.-]+)\.([a-z\.]{2,6})$");

        return regex.IsMatch(email);
    }

    //Найден ли домен в списке доменов
    private bool Find(string s)
    {
        int indexOfAt = s.IndexOf("@", System.StringComparison.Ordinal);
        string src = s.Substring(indexOfAt);

        return Domens.Contains(src);
    }

    /// <summary>
    /// Filled from the SMTP completion thread and drained in Update. A concurrent queue lets both
    /// sides use it without locking.
    /// </summary>
    private ConcurrentQueue<Action> ExecuteInMainThread = new ConcurrentQueue<Action>();

    public event Action OnWarningEmail = () => Debug.Log("OnWarningEmail");
    public event Action OnInvalidEmail = () => Debug.Log("OnInvalidEmail: entered email is invalid");
    public event Action OnSendDone = () => Debug.Log("OnSendDone: email successfully sended");
    public event Action<Exception> OnSendError = e => Debug.Log("OnSendError: email sending was failed" + e.Message);
    public override void Awake()
    {
        base.Awake();
    }

    private void Send(string mailTo, bool isFind)
    {
        mailTo = mailTo.ToLower();
        if (!IsValidEmailAddress(mailTo))
        {
            OnInvalidEmail();
            return;
        }
        // The domain check runs only when isFind is true. An unlisted domain raises OnWarningEmail
        // and nothing is sent.
        if (isFind)
        {
            if (!Find(mailTo))
            {
                OnWarningEmail();
                return;
            }
        }
        string body = string.Empty;
        // The text asset is used when it is enabled and assigned. Otherwise the serialized body is
        // used, which SendWithTextAndEmail overwrites.
        if (_usePreloadTextAsset && _bodyMessAsset != null)
            body += _bodyMessAsset.text;
        else
            body += _messageBody;

        StartCoroutine(sendMessage(mailTo, body));
    }
	
	public void SendWithTextAndEmail(string text, string email)
	{
		// Overwrites _messageBody with the text plus device details, joined by HTML line breaks to
		// match IsBodyHtml. The domain check is skipped for this fixed recipient.
		_messageBody = text + "<br>Device Name: " + SystemInfo.deviceName + "<br>Device Model: " + SystemInfo.deviceModel + "<br>Supports Gyroscope: " + SystemInfo.supportsGyroscope + "<br>From: " + email;
		Send("feedback@mail.example.com", false);
	}

    IEnumerator sendMessage(string mailTo, string message)
    {
        string path = null;
        if (_isScreenshotCapture)
        {
            // A random number names the file. The one-second waits give the capture time to be
            // written before it is read.
            string fileName = UnityEngine.Random.Range(1, 100000) + ".png";

            Application.CaptureScreenshot(fileName, 1);
            yield return new WaitForSeconds(1);

            path = Application.persistentDataPath + "/" + fileName;
            // When the file is not found under persistentDataPath, it is read through a jar URL
            // and copied there, so the attachment has a real file path.
            if (!File.Exists(path))
            {
                WWW loadImage = new WWW("jar:file://" + Application.persistentDataPath + "!/assets/" + fileName);
                // The loop waits a frame at a time until the load finishes.
                while (!loadImage.isDone) yield return null;
                File.WriteAllBytes(path, loadImage.bytes);
            }

            yield return new WaitForSeconds(1);
        }
        var mail = new MailMessage();

        var fromAddress = new MailAddress(SMTP_User_Mail, _out);
        var toAddress = new MailAddress(mailTo);
        mail.From = fromAddress;
        mail.To.Add (toAddress);
        mail.Subject = _messageSubject;
        mail.IsBodyHtml = true;
        mail.Body = message;
        if (path != null)
            mail.Attachments.Add(new Attachment(path));

        var smtpServer = new SmtpClient(SMTP_Server, SMTP_Port);
        smtpServer.UseDefaultCredentials = false;
        smtpServer.Credentials = new NetworkCredential(SMTP_User_Mail, SMTP_Password);
        smtpServer.EnableSsl = true;

        try
        {
            // The handler is attached before SendAsync and disposes the message and client after
            // either outcome.
            smtpServer.SendCompleted += new SendCompletedEventHandler(
                (System.Object sender, System.ComponentModel.AsyncCompletedEventArgs args) =>
                {
                    if (args.Error == null)
                    {
                        Debug.Log(string.Format("{0} successfully sent to {1}", args.UserState, toAddress));
                        // Queued rather than invoked, because this callback may run on a worker
                        // thread where Unity calls are not allowed.
                        ExecuteInMainThread.Enqueue(OnSendDone);
                    }
                    else
                    {
                        Debug.LogException(args.Error);

#pragma warning disable 0168, 219
                        ExecuteInMainThread.Enqueue(() => OnSendError(args.Error));
#pragma warning restore 0168, 219
                    }
                    mail.Dispose();
                    smtpServer.Dispose();
                });
            // The random user state only labels the success log line.
            string userstate = "message_" + UnityEngine.Random.Range(0, 9999);
            smtpServer.SendAsync(mail, userstate);
        }
        catch (Exception e)
        {
            // Errors thrown synchronously by SendAsync are reported directly, since the coroutine
            // runs on the main thread.
            Debug.LogException(e);
            OnSendError(e);
        }
    }

    void Update()
    {
        Action action;
        // At most one queued action runs per frame.
        if (ExecuteInMainThread.TryDequeue(out action))
        {
            action.Invoke();
        }
    }
}
