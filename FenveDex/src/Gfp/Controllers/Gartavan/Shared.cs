/*
 * Extension helpers for the Gartavan controllers. SendHello sends a hello for a serial number and
 * returns the connection's result code. The four WriteProperty overloads each write one property
 * as a configuration item. Each overload is an async void scheduler callback: it writes only while
 * the controller is Running, logs a warning instead of writing when the property is null, marks
 * the update request complete, and turns NotSupportedException into a WriteBeforeRead error. It
 * then completes the scheduler id in finally. The overloads differ only in the value written: a
 * scaled double, an int, a caller-supplied number, or a string.
 */
using System;

using NorvaTro.NetworkDrivers.WiFiIpAdapter;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    /// <summary>
    /// Helpers shared by the Gartavan controllers to send the hello and write configuration items.
    /// </summary>
    internal static class Shared
    {
        #region Connection
        internal static async System.Threading.Tasks.Task<IOTCM_ERRORCODES> SendHello(this ITCConnection connection, uint serialNr, Action<ITCMessage> onResponse)
        {
            ITCMessage message = new ITCMessage
            {
                CommandId = (uint)IOTCM_COMMANDID.IOTCM_NOPIN_HELLO,
                SerialNr = serialNr,
            };
            // The result is whatever SendMessageGetResponse returns, and onResponse is handed on
            // for the reply; callers treat anything but IOTCMERR_OK as failure.
            return await connection.SendMessageGetResponse(message, onResponse);
        }

        internal static async void WriteProperty(this Data controller, long id, GfpProperty<double?> property, IOTCM_ITCCONFIGITEMID configId, double factor = 1.0)
        {
            try
            {
                if (controller.State == State.Running)
                {
                    double? value = property.Get();
                    if (value != null)
                    {
                        // The value is scaled before rounding, and Math.Round rounds midpoints to
                        // even: 21.5 with factor 10 writes 215, and 0.25 with factor 10 gives 2.5,
                        // which writes 2.
                        await SetConfigurationItem.Instance.WriteConfigItem(configId, (uint)Math.Round((double)value * factor));
                    }
                    else
                    {
                        Logging.Log(controller, (uint)MessageIdentifier.FenveDex, (uint)LogEventId.FenveDex.Undefined, $"{Design.Component.Onbekend}", LogLevel.Warn_1, $"{property.Name} is null");
                    }
                    // Reached after a write and after a null value alike, so a null still clears
                    // the pending request; it is skipped when the write throws.
                    property.UpdateRequestComplete();
                }
            }
            catch (NotSupportedException ex)
            {
                // Only NotSupportedException is caught and passed to the controller with its
                // message; finally still completes the id.
                controller.SetError(new EventArguments.ControllersErrorCodeEventArgs(ErrorCode.WriteBeforeRead, ex.Message));
            }
            finally
            {
                // Runs in every case, including State not Running and a caught exception, so the
                // scheduler request is always released.
                NetworkScheduler.Complete(id);
            }
        }

        internal static async void WriteProperty(this Data controller, long id, GfpProperty<int?> property, IOTCM_ITCCONFIGITEMID configId)
        {
            try
            {
                if (controller.State == State.Running)
                {
                    int? value = property.Get();
                    if (value != null)
                    {
                        // Written unscaled; the int is cast straight to uint.
                        await SetConfigurationItem.Instance.WriteConfigItem(configId, (uint)value);
                    }
                    else
                    {
                        Logging.Log(controller, (uint)MessageIdentifier.FenveDex, (uint)LogEventId.FenveDex.Undefined, $"{Design.Component.Onbekend}", LogLevel.Warn_1, $"{property.Name} is null");
                    }
                    property.UpdateRequestComplete();
                }
            }
            catch (NotSupportedException ex)
            {
                controller.SetError(new EventArguments.ControllersErrorCodeEventArgs(ErrorCode.WriteBeforeRead, ex.Message));
            }
            finally
            {
                NetworkScheduler.Complete(id);
            }
        }

        /// <summary>
        /// The string is only checked for null; the number written is the value argument, so a
        /// non-null name with value 3 writes 3 under configId.
        /// </summary>
        internal static async void WriteProperty(this Data controller, long id, uint value, GfpProperty<string> property, IOTCM_ITCCONFIGITEMID configId)
        {
            try
            {
                if (controller.State == State.Running)
                {
                    string name = property.Get();
                    if (name != null)
                    {
                        await SetConfigurationItem.Instance.WriteConfigItem(configId, value);
                    }
                    else
                    {
                        Logging.Log(controller, (uint)MessageIdentifier.FenveDex, (uint)LogEventId.FenveDex.Undefined, $"{Design.Component.Onbekend}", LogLevel.Warn_1, $"{property.Name} is null");
                    }
                    property.UpdateRequestComplete();
                }
            }
            catch (NotSupportedException ex)
            {
                controller.SetError(new EventArguments.ControllersErrorCodeEventArgs(ErrorCode.WriteBeforeRead, ex.Message));
            }
            finally
            {
                NetworkScheduler.Complete(id);
            }
        }

        internal static async void WriteProperty(this Data controller, long id, GfpProperty<string> property, IOTCM_ITCCONFIGITEMID configId)
        {
            try
            {
                if (controller.State == State.Running)
                {
                    string name = property.Get();
                    if (name != null)
                    {
                        // Writes the string itself, with 0 passed as the numeric argument.
                        await SetConfigurationItem.Instance.WriteConfigItem(configId, 0, name);
                    }
                    else
                    {
                        Logging.Log(controller, (uint)MessageIdentifier.FenveDex, (uint)LogEventId.FenveDex.Undefined, $"{Design.Component.Onbekend}", LogLevel.Warn_1, $"{property.Name} is null");
                    }
                    property.UpdateRequestComplete();
                }
            }
            catch (NotSupportedException ex)
            {
                controller.SetError(new EventArguments.ControllersErrorCodeEventArgs(ErrorCode.WriteBeforeRead, ex.Message));
            }
            finally
            {
                NetworkScheduler.Complete(id);
            }
        }
        #endregion
    }
}
