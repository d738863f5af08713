/*
 * Provides a Windows Forms user control with a servers text box, a button and a free text box for
 * a messaging connection, plus a nested IBM MQ sample. The sample builds a property table for the
 * client transport, connects to a named queue manager and opens a queue. It then puts a UTF
 * message and reads it back, then closes the queue and disconnects. The button handler reports any
 * exception in a message box showing the root exception's message.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using ZALBEFEN.DataSync;
using IBM.WMQ;

namespace TelroVan.UI.Controls.Connection.Messaging
{
    public class ucMQSeries : UserControl
    {
        private class MQSample
        {
            private const string connectionType = "MQSeries Client";

            private const string qManager = "QM1";

            private const string hostName = "172.17.0.1";

            private const string channel = "DEV.APP.SVRCONN";

            /// <summary>
            /// The transport entry is always set, while host and channel are added only for the
            /// three client transport names, so any other transport string yields a table holding
            /// just the transport.
            /// </summary>
            private static Hashtable init(string connectionType)
            {
                Hashtable hashtable = new Hashtable();
                hashtable.Add("transport", connectionType);
                switch (connectionType)
                {
                    case "MQSeries Client":
                    case "MQSeries XA Client":
                    case "MQSeries Managed Client":
                        hashtable.Add("hostname", "172.17.0.1");
                        hashtable.Add("channel", "DEV.APP.SVRCONN");
                        break;
                }
                return hashtable;
            }

            private void Run(string[] args)
            {
                try
                {
                    Hashtable properties = init("MQSeries Client");
                    MQQueueManager mQQueueManager = new MQQueueManager("QM1", properties);
                    int options = 17;
                    MQQueue mQQueue = mQQueueManager.AccessQueue("DEV.QUEUE.1", options);
                    MQMessage mQMessage = new MQMessage();
                    mQMessage.WriteUTF("Hello World!");
                    MQPutMessageOptions pmo = new MQPutMessageOptions();
                    mQQueue.Put(mQMessage, pmo);
                    MQMessage mQMessage2 = new MQMessage();
                    // Copying the put message's id onto the empty message makes the get match that
                    // specific message rather than whichever message is next on the queue.
                    mQMessage2.MessageId = mQMessage.MessageId;
                    MQGetMessageOptions gmo = new MQGetMessageOptions();
                    mQQueue.Get(mQMessage2, gmo);
                    string arg = mQMessage2.ReadUTF();
                    Console.WriteLine("The message is: {0}", arg);
                    // Close and Disconnect run only when every earlier step succeeds; an exception
                    // before them skips straight to the matching catch.
                    mQQueue.Close();
                    mQQueueManager.Disconnect();
                }
                catch (MQException ex)
                {
                    Console.WriteLine("An IBM MQ error occurred: {0}", ex.ToString());
                }
                catch (Exception ex2)
                {
                    Console.WriteLine("A System error occurred: {0}", ex2.ToString());
                }
            }
        }

        private Label label15;

        private TextBox textBoxServers;

        private Label label9;

        private Button button1;

        private TextBox textBox1;

        private System.ComponentModel.IContainer components = null;

        public ucMQSeries()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                string rootExceptionMsg = ExceptionHandling.GetRootExceptionMsg(ex);
                MessageBox.Show(this, rootExceptionMsg, "Error");
            }
        }

        /// <summary>
        /// Designer components are disposed only on an explicit Dispose call, not during
        /// finalization, and the base control then releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            label15 = new System.Windows.Forms.Label();
            textBoxServers = new System.Windows.Forms.TextBox();
            label9 = new System.Windows.Forms.Label();
            button1 = new System.Windows.Forms.Button();
            textBox1 = new System.Windows.Forms.TextBox();
            SuspendLayout();
            label15.AutoSize = true;
            label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            label15.Location = new System.Drawing.Point(414, 17);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(170, 12);
            label15.TabIndex = 69;
            label15.Text = "(lex:  localhost:2181,192.168.1.10:9092)";
            textBoxServers.Location = new System.Drawing.Point(138, 13);
            textBoxServers.Name = "textBoxServers";
            textBoxServers.Size = new System.Drawing.Size(270, 20);
            textBoxServers.TabIndex = 68;
            textBoxServers.Tag = "READONLY";
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(16, 16);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(77, 13);
            label9.TabIndex = 67;
            label9.Text = "Servers Name:";
            button1.Location = new System.Drawing.Point(19, 128);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(84, 23);
            button1.TabIndex = 70;
            button1.Text = "button1";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new System.EventHandler(button1_Click);
            textBox1.Location = new System.Drawing.Point(19, 102);
            textBox1.Name = "textBox1";
            textBox1.Size = new System.Drawing.Size(321, 20);
            textBox1.TabIndex = 71;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.Controls.Add(textBox1);
            base.Controls.Add(button1);
            base.Controls.Add(label15);
            base.Controls.Add(textBoxServers);
            base.Controls.Add(label9);
            base.Name = "ucMQSeries";
            base.Size = new System.Drawing.Size(599, 228);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
