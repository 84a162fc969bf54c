/*
 * Keeps an in-memory list of fireplaces loaded from GfpStorage, merges scan and user changes into
 * it, and persists the known ones. Init must run first to fill the list. Most changes funnel
 * through the private Update, which copies fields onto the matching entry or adds a new one.
 * Update also posts the OnUpdateFireplace and OnDiscoverFireplace events to the main thread. Name,
 * favorite and remove changes are saved right away; nearby updates only change memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorvaTro.Gfp.EventArguments;
using NorvaTro.Gfp.Services;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Controllers
{
    internal class Fireplaces
    {
        /// <summary>
        /// Declared as a Collection so that Update can cast it and insert at a given position;
        /// entries are matched with Equals, not by reference.
        /// </summary>
        private readonly ICollection<IStoredFp> values = new System.Collections.ObjectModel.Collection<IStoredFp>();

        internal event EventHandler<UpdateActionEventArgs<IStoredFp>> OnDiscoverFireplace;
        internal event EventHandler<UpdateActionEventArgs<IStoredFp>> OnUpdateFireplace;

        /// <summary>
        /// Fireplaces announcing pairing but not yet paired; the filter runs again on every
        /// enumeration.
        /// </summary>
        internal IEnumerable<IStoredFp> DiscoveredFireplaces { get => values.Where(x => x.IsPairing && !x.IsPaired); }

        internal IEnumerable<IStoredFp> KnownFireplaces { get => values.Where(x => x.IsKnown); }

        internal IEnumerable<IStoredFp> WiFiFireplaces { get => values.Where(x => x.FpType == FpType.WiFi); }

        internal void ResetNearby(FpType type)
        {
            // Walks a copy of the list and resets the nearby and pairing flags only for entries of
            // the given type.
            foreach (var value in values.ToArray())
            {
                if (value.FpType == type)
                {
                    value.IsNearby = value.IsPairing = false;
                }
            }
        }

        internal IStoredFp Favorite => values.FirstOrDefault(x => x.IsFavorite);

        internal void Init()
        {
            // Clearing first keeps a repeated Init from duplicating entries.
            values.Clear();

            foreach (var value in GfpStorage.Fireplaces)
            {
                values.Add(value);
            }
        }

        internal void Remove(IStoredFp fp)
        {
            if (values.Any(x => x.Equals(fp)))
            {
                values.Remove(fp);
            }

            // Saving and both Remove events happen even when fp was not in the list; each event is
            // posted separately to the main thread.
            Save();

            Device.BeginInvokeOnMainThread(() =>
            {
                OnUpdateFireplace?.Invoke(this, new UpdateActionEventArgs<IStoredFp>(fp, UpdateAction.Remove));
            });

            Device.BeginInvokeOnMainThread(() =>
            {
                OnDiscoverFireplace?.Invoke(this, new UpdateActionEventArgs<IStoredFp>(fp, UpdateAction.Remove));
            });
        }

        internal void UpdateName(IStoredFp fp, string name)
        {
            var fpCurrent = values.FirstOrDefault(x => x.Equals(fp));
            if (fpCurrent == null) return;

            fpCurrent.FireplaceName = name;
            Update(fpCurrent);

            Save();
        }

        /// <summary>
        /// Merges a scan result. An unseen fireplace goes straight to Update; otherwise nearby,
        /// pairing and IP are copied, and nothing is saved.
        /// </summary>
        internal void UpdateNearby(IStoredFp fp, int shortNameLength = 18)
        {
            var fpCurrent = values.FirstOrDefault(x => x.Equals(fp));
            if (fpCurrent == null)
            {
                Update(fp);
                return;
            }

            fpCurrent.IsNearby = fp.IsNearby;
            fpCurrent.IsPairing = fp.IsPairing;
            fpCurrent.IpAddress = fp.IpAddress;

            // Null names count as empty so Length and Substring can run. With length 18, a stored
            // 20-character name and a new one sharing its first 18 characters keep the stored
            // name.
            string nameNew = fp.FireplaceName ?? "";
            string nameCurrent = fpCurrent.FireplaceName ?? "";
            if (nameNew.Substring(0, System.Math.Min(nameNew.Length, shortNameLength)) != nameCurrent.Substring(0, System.Math.Min(nameCurrent.Length, shortNameLength)))
            {
                fpCurrent.FireplaceName = fp.FireplaceName;
            }
            Update(fpCurrent);
        }

        internal void UpdateIgnoreNearby(IStoredFp fp)
        {
            var fpCurrent = values.FirstOrDefault(x => x.Equals(fp));
            if (fpCurrent == null)
            {
                Update(fp);
                return;
            }

            // Same merge as UpdateNearby but leaves IsNearby and the name as they are.
            fpCurrent.IsPairing = fp.IsPairing;
            fpCurrent.IpAddress = fp.IpAddress;

            Update(fpCurrent);
        }

        internal void SetFavorite(IStoredFp favorite)
        {
            if (favorite == null) return;

            // Clears the Favorite state bit on every current favorite before the new one gets it.
            foreach (var fp in values.Where(x => x.IsFavorite))
            {
                fp.FpState &= ~FpState.Favorite;
                Update(fp);
            }

            favorite.FpState |= FpState.Favorite | FpState.Known | FpState.Paired;

            // Paired and favorite are set true only when ControlSecret is non-empty; a null or
            // empty secret sets both false.
            favorite.IsPaired = favorite.IsFavorite = favorite.ControlSecret?.Length != null && favorite.ControlSecret.Length > 0;

            // Removing it first makes Update treat it as new, so it is inserted by the
            // known-fireplace position rule instead of only having fields copied.
            values.Remove(favorite);
            Update(favorite);

            Save();
        }

        /// <summary>
        /// Copies name, state, secret and encryption onto the matching entry, adds fp if no entry
        /// equals it, then raises events by its flags.
        /// </summary>
        private void Update(IStoredFp fp)
        {
            var fpCurrent = values.FirstOrDefault(x => x.Equals(fp));
            if (fpCurrent != null)
            {
                fpCurrent.FireplaceName = fp.FireplaceName;
                fpCurrent.FpState = fp.FpState;
                fpCurrent.ControlSecret = fp.ControlSecret;
                fpCurrent.EncryptionType = fp.EncryptionType;
            }

            if (fp.IsKnown && !values.Any(x => x.Equals(fp)))
            {
                // A new known fireplace goes to index 0, or to index 1 when some entry is already
                // a favorite.
                var pos = values.Any(x => x.IsFavorite) ? 1 : 0;
                (values as System.Collections.ObjectModel.Collection<IStoredFp>)?.Insert(pos, fp);
            }
            else if (!values.Any(x => x.Equals(fp)))
            {
                values.Add(fp);
            }

            if (fp.IsKnown)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    OnUpdateFireplace?.Invoke(this, new UpdateActionEventArgs<IStoredFp>(fp, UpdateAction.Add));
                });
            }
            // An entry that is both known and pairing-but-unpaired raises both events.
            if (fp.IsPairing && !fp.IsPaired)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    OnDiscoverFireplace?.Invoke(this, new UpdateActionEventArgs<IStoredFp>(fp, UpdateAction.Add));
                });
            }
        }

        private void Save()
        {
            // Only known entries are persisted, each cast to the concrete StoredFp type.
            var stored = new System.Collections.ObjectModel.Collection<StoredFp>();

            foreach (var known in values.Where(x => x.IsKnown))
            {
                stored.Add((StoredFp)known);
            }

            GfpStorage.SaveFireplace(stored);
        }

        /// <summary>
        /// Swaps the IP addresses of the first two fireplaces whose names contain the given texts, for testing.
        /// </summary>
        private IEnumerable<IStoredFp> TestSwapIpAddress(IEnumerable<IStoredFp> list, string name1, string name2)
        {
            var firstItem = list.FirstOrDefault(x => x.FireplaceName.Contains(name1));
            var secondItem = list.FirstOrDefault(x => x.FireplaceName.Contains(name2));

            if (firstItem != null && secondItem != null)
            {
                var tmp = firstItem.IpAddress;
                firstItem.IpAddress = secondItem.IpAddress;
                secondItem.IpAddress = tmp;
            }

            // Hands back the same sequence, with the two entries changed in place.
            return list;
        }
    }
}
