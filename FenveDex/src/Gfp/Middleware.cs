using NorvaTro.Gfp.Interfaces;

namespace NorvaTro.Gfp
{
    /// <summary>
    /// Entry point between the screens and the controllers: Init clears the interface set the
    /// controllers fill and the screens bind to, Start starts the produced Gfp instance, CleanUp
    /// releases it. The methods return 0 on success and -1 otherwise.
    /// </summary>
    public static class Middleware
    {
        public static MiddlewareInterfaces Interfaces { get; } = new MiddlewareInterfaces();

        /// <summary>
        /// The screens subscribe to the interfaces once (Application's maintenance icon), so the
        /// set stays for the app's life and only its values start anew.
        /// </summary>
        public static int Init()
        {
            foreach (InterfaceBase face in new InterfaceBase[] { Interfaces.Effect, Interfaces.Fire, Interfaces.FenveDex, Interfaces.RoomSensor })
            {
                face.Reset();
            }

            return 0;
        }

        public static int Start()
        {
            if (Controllers.Gfp.Instance is null)
            {
                return -1;
            }

            Controllers.Gfp.Instance.Start();
            return 0;
        }

        public static int CleanUp()
        {
            if (Controllers.Gfp.Instance is null)
            {
                return -1;
            }

            // Dispose also clears Gfp.Instance, so the next fireplace can be produced.
            Controllers.Gfp.Instance.Dispose();
            return 0;
        }
    }

    /// <summary>
    /// The interface set of one connection, as Middleware.Interfaces.
    /// </summary>
    public class MiddlewareInterfaces
    {
        public EffectInterface Effect { get; } = new EffectInterface();

        public FireInterface Fire { get; } = new FireInterface();

        public FenveDexInterface FenveDex { get; } = new FenveDexInterface();

        public RoomSensorInterface RoomSensor { get; } = new RoomSensorInterface();
    }
}
