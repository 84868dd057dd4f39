using System;
using System.IO;
using System.Linq;
using NXOpen;
using TalvaZa.Attributes;
using TalvaZa.Extensions;
using Snap;
using System.Xml.Serialization;
using Session = NXOpen.Session;

namespace TalvaZa.UFuncs
{
    /// <summary>
    /// Interaface class for UFunc. Required for rebasing the entirety of the UFunc assembly.
    /// </summary>
    public partial interface IUFunc
    {
        /// <summary>
        /// Event for when ufunc is executed, mainly for if unload is requested.
        /// </summary>
        event EventHandler ExecuteUFunc;
        /// <summary>
        /// Event for when ufunc is initialised, makes base for code block executed if so.
        /// </summary>
        event EventHandler InitializeUFunc;

        /// <summary>
        /// Executes the current UFUnc
        /// </summary>
        void Execute();

        /// <summary>
        /// Initializes the current UFunc
        /// </summary>
        void Initialize();

        /// <summary>
        /// Whether the UFunc was executed or not
        /// </summary>
        bool IsExecuted { get; set; }

        /// <summary>
        /// Whether or not the current UFunc should be cancelled execution.
        /// </summary>
        bool CancelExecute { get; set; }

        /// <summary>
        /// Whether or not the current UFunc was initialized of not.
        /// </summary>
        bool IsInitialized { get; set; }
    }
    /// <summary>
    /// Base class for UFunc extensions.
    /// </summary>
    public abstract class UFunc : IUFunc
    {
        /// <summary>
        /// Explicit constructor that sets up an instance of the parent class from the UFunc namespace onreception of correct literals.
        /// </summary>
        /// <param name="args">string array for string manipulation of things such as path or caller process identification</param>
        protected UFunc(params string[] args)
        {
            // Args is never null, so derived classes can index or count it without a null check.
            Args = args ?? new string[0];
            IsExecuted = false;
            CancelExecute = false;
            IsInitialized = false;
            // The default unload is immediate; UFuncWithForm raises it to AtTermination so its
            // form outlives the call.
            UnloadOption = Session.LibraryUnloadOption.Immediately;

            // Logging needs the UfuncName, so a class without the attribute only writes a note and
            // carries on.
            if (!GetType().IsDefined(typeof(UFuncAttribute), true))
            {
                InfoWindow.WriteLine("Could not find a ufunc attribute, unable to serialize for ufunc usauge.");
            }
            else
            {
                // Failures here are only reported, so a log folder that cannot be reached never
                // stops the ufunc from loading.
                try
                {
                    //Storage instance of attribute containing information about the Attribute type used for the property
                    var att = GetType().GetCustomAttributes(true).OfType<UFuncAttribute>().First();
                    //Stores UFUnc information and contains the ufuncName of the process.
                    var usage = new UFuncUsage(Environment.UserName, att.UfuncName, DateTime.Now);
                    // One folder per user and per ufunc; the user and ufunc names go straight into
                    // the path.
                    string directoryPath = @"G:\WELVANIX\junk\0UFuncUsage\" + usage.UserName + "\\" + usage.UfuncName;
                    if (!Directory.Exists(directoryPath))
                        Directory.CreateDirectory(directoryPath);
                    // Seconds is the finest part of the name, so two uses within the same second
                    // write the same file and the later one overwrites the earlier.
                    Serialize(usage, string.Format("{0}\\{1}_{2}_{3}_{4}_{5}_{6}.uf", directoryPath,
                        usage.DateTime.Year, usage.DateTime.Month, usage.DateTime.Day, usage.DateTime.Hour,
                        usage.DateTime.Minute, usage.DateTime.Second));

                }
                catch (Exception ex)
                {
                    ex._PrintException("Exception occurred when trying to create instance of ufunc usage.");
                }
            }
        }

        /// <summary>
        /// Method for serializing an object to an xml file.
        /// </summary>
        /// <param name="obj">Object being used</param>
        /// <param name="filePath">File path of file being serialized</param>
        /// <typeparam name="TSource">a type, only used in this method.</typeparam>
        public static void Serialize<TSource>(TSource obj, string filePath)
        {
            // A path without a directory part skips the create step and writes relative to the
            // working directory.
            string directory = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                Directory.CreateDirectory(directory);
            // An empty default namespace keeps the XML root free of a namespace.
            var xmlSerializer = new XmlSerializer(typeof(TSource), "");
            // StreamWriter overwrites any existing file at this path.
            using (var streamWriter = new StreamWriter(filePath))
            {
                xmlSerializer.Serialize(streamWriter, obj);
            }
        }
        /// <summary>
        /// Class properties to get all passed in argument for UFuncs.
        /// </summary>
        protected string[] Args { get; }

        /// <summary>
        /// Unload options for peforming operations on unloading the ufunc.
        /// </summary>
        public Session.LibraryUnloadOption UnloadOption { get; private protected set; }

        /// <summary>
        /// Event for the base UFunc to eliminate and executed the set function on the caller.
        /// </summary>
        public event EventHandler ExecuteUFunc;
        /// <summary>
        /// Event for the base UFunc to eliminate and setup call required for client called UFunc.
        /// </summary>
        public event EventHandler InitializeUFunc;

        /// <summary>
        /// explicit function for ExecuteUFunc Event.
        /// </summary>
        public void Execute()
        {
            // If no handler is attached this does nothing; exceptions here are not caught, unlike
            // in Initialize.
            ExecuteUFunc?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// explicit function for InitialiseUFunc Event
        /// </summary>
        public void Initialize()
        {
            try
            {
                // A throwing handler cancels execution and sets immediate unload instead of
                // passing the error on.
                InitializeUFunc?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                ex._PrintException();
                CancelExecute = true;
                UnloadOption = Session.LibraryUnloadOption.Immediately;
            }
        }

        /// <summary>
        /// Determines whether this instance is executed.
        /// </summary>
        /// <returns><c>true</c> if [is executed]; otherwise, <c>false</c>.</returns>
        public bool IsExecuted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="UFunc" /> is cancel execute.
        /// </summary>
        /// <value><c>true</c> if cancel execute; otherwise, <c>false</c>.</value>
        public bool CancelExecute { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is initialized.
        /// </summary>
        /// <value><c>true</c> if [is initialized]; otherwise, <c>false</c>.</value>
        public bool IsInitialized { get; set; }
    }
}
