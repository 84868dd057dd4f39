/*
 * Base window for a utility function. On load it titles itself with the highest numeric revision
 * level declared on the given type, then may move itself to a location stored in application
 * settings. The settings property is named by a LocationAttribute on the form's runtime type, so
 * subclasses choose it.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TalvaZa.Attributes;

namespace TalvaZa.Forms
{
    public partial class BasicUFuncForm : Form
    {
        private readonly Type _ufunc;

        private BasicUFuncForm()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// ufunc may be null, in which case Load leaves the designer caption in place.
        /// </summary>
        public BasicUFuncForm(Type ufunc) : this()
        {
            _ufunc = ufunc;
        }

        private void BasicUFuncForm_Load(object sender, EventArgs e)
        {
            if (!(_ufunc is null))
            {
                // Inherit is false, so only attributes declared on ufunc itself count, not those
                // of its base types.
                RevisionEntryAttribute[] revisionLevels = _ufunc
                    .GetCustomAttributes(typeof(RevisionEntryAttribute), false)
                    .OfType<RevisionEntryAttribute>().ToArray();

                if (!(revisionLevels.Length == 0))
                {
                    string maxLevelString = null;
                    double maxLevelDouble = 0.0;
                    // Levels that don't parse as double under the current culture are skipped. A
                    // later level replaces the kept one only when it is strictly larger, so ties
                    // keep the first. Example: "1.2", "abc" and "1.10" parse to 1.2, skipped and
                    // 1.1, giving the caption "1.2".
                    foreach (var level in revisionLevels)
                        if (double.TryParse(level.RevisionLevel, out var levelNumber))
                        {
                            if (maxLevelString is null)
                            {
                                maxLevelString = level.RevisionLevel;
                                maxLevelDouble = levelNumber;
                            }

                            else if (maxLevelDouble < levelNumber)
                            {
                                maxLevelString = level.RevisionLevel;
                                maxLevelDouble = levelNumber;
                            }
                        }

                    if (!(maxLevelString is null))
                           this.Text = maxLevelString;
                }
            }

            var locationAttributes = GetType().GetCustomAttributes<LocationAttribute>().ToArray();
            // Only exactly one attribute acts; zero or several attributes leave the location
            // unchanged.
            switch (locationAttributes.Length)
            {
                case 0:
                    break;
                case 1:
                    var locationAttribute = locationAttributes[0];
                    var property = typeof(Properties.Settings).GetProperty(locationAttribute.LocationProperty);
                    if (property == null)
                        return;
                    // The named property's value is cast to Point, which throws if the property
                    // holds another type.
                    Location = (System.Drawing.Point) property.GetValue(Properties.Settings.Default);
                    break;

            }

            MaximizeBox = false;
            MinimizeBox = false;
        }

        private void BasicUFuncForm_FormDisposed(object sender, FormClosedEventArgs e)
        {
        }

        private void BasicUFuncForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        }
    }
}
