/*
 * Holds the settings for one MSMQ queue, read from a JSON connection string, and uses them to pick
 * a queue name and message formatter, list the queues on a machine, and test that the configured
 * queue can be reached. Load fills the properties that GetQueueName, GetFormatterToUse and
 * TryConnection read, so it must run first, either through the string constructor or directly.
 */
namespace ZALBEFEN.DataSync.Targets.Messaging.MSMQ;

using ZALBEFEN.DataSync.Shared;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Messaging;

public class MSMQConnection : IMessagingConnection
{
    public MSMQConnection() { }
    public MSMQConnection(string connectionString)
    {
        this.Load(connectionString);
    }

    #region Properties

    public string Service { get; set; }
    public string QueueName { get; set; }
    public string DefaultLabel { get; set; }

    public string DefaultFormatter { get; set; }
    public string UserId { get; set; }
    public string Password { get; set; }
    public bool UseAuthentication { get; set; }
    public bool UseDeadLetterQueue { get; set; }
    public bool UseJournal { get; set; }
    public bool IsPrivate { get; set; }
    public string MessageQueueTransactionType { get; set; }

    #endregion

    #region Interface Functions

    public string GetQueueName(string queueOverride)
    {
        return string.IsNullOrEmpty(queueOverride) ? QueueName : queueOverride;
    }

    public void Load(string connectionString)
    {
        // Each key except formatter must be present: a missing key comes back as null, and the
        // ToString call or bool cast on it throws.
        dynamic json = JsonConvert.DeserializeObject(connectionString);

        Service = "msmq";
        UserId = json.userId.ToString();
        Password = json.password.ToString();
        DefaultLabel = json.defaultLabel.ToString();
        QueueName = json.queueName.ToString();
        IsPrivate = (bool)json.isPrivate;
        UseAuthentication = (bool)json.useAuthentication;
        DefaultFormatter = json.formatter?.ToString();



    }

    #endregion




    /// <summary>
    /// The default machine "." means the local computer.
    /// </summary>
    public MessageQueue[] GetPrivateQueues(string machine = ".")
    {

        List<MessageQueue> queues = new List<MessageQueue>();
        MessageQueue[] privateQueues = System.Messaging.MessageQueue.GetPrivateQueuesByMachine(machine);



        queues.AddRange(privateQueues);
        return queues.ToArray();

    }

    public IMessageFormatter GetFormatterToUse(string formatterOverride)
    {
        // Messages are read as XML-serialized strings unless the chosen formatter name is "BINARY"
        // in any case. For example, an empty override with DefaultFormatter "binary" gives the
        // binary formatter.
        IMessageFormatter formatter = new System.Messaging.XmlMessageFormatter(new string[] { "System.String" });
        formatterOverride = string.IsNullOrEmpty(formatterOverride) ? DefaultFormatter : formatterOverride;

        if (formatterOverride?.ToUpper() == "BINARY")
            formatter = new System.Messaging.BinaryMessageFormatter();

        return formatter;
    }

    public MessageQueue[] GetPublicQueues(string machine = ".")
    {

        List<MessageQueue> queues = new List<MessageQueue>();

        // Without a domain, no public queues are looked up and an empty array is returned.
        if (EnvironmentInfo.IsDomainJoined)
        {
            MessageQueue[] privateQueues = System.Messaging.MessageQueue.GetPublicQueuesByMachine(machine);

            queues.AddRange(privateQueues);
        }

        return queues.ToArray();
    }



    public void TryConnection()
    {
        // Passing null makes this use the configured QueueName.
        var queueName = GetQueueName(null);

        //Connecting to it
        using (MessageQueue queue = new MessageQueue(queueName, QueueAccessMode.Peek))
        {
            queue.Refresh();
        }

        //Checking if it exists
        try
        {
            if (!MessageQueue.Exists(queueName))
            {
                // This is a plain Exception, not a MessageQueueException, so the catch below lets
                // it pass unchanged.
                throw new Exception("The queue name provided wasn't found on the computer specified.");
            }
        }
        catch (System.Messaging.MessageQueueException ex)
        {
            var isPrivate = queueName.ToLower().Contains("\\private$\\");

            // The message is reworded only for a workgroup error on a non-domain machine when the
            // path contains "\private$\". Any other queue error is rethrown as it is.
            if (ex.Message.ToLower().Contains(" workgroup ") && !EnvironmentInfo.IsDomainJoined && isPrivate)
            {
                var msg = "The private queue name wasn't found or you do not have access. Please note that you can only access private queues on the local machine.";
                msg += Environment.NewLine + Environment.NewLine + ex.Message;
                throw new Exception(msg);
            }


            throw;
        }

    }
}
