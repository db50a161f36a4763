/*
 * Wraps a Dictionary behind a private monitor so that reads and writes from several threads are
 * serialized, and reports changes to WPF bindings through CollectionChanged, PropertyChanged and a
 * forwarded ItemPropertyChanged event. Mutators take the lock, change the inner dictionary and
 * work out the affected index, release the lock, and only then raise a notification. The
 * notification is marshalled to Application.Current.Dispatcher, either synchronously with Invoke
 * when wait is enabled or queued with BeginInvoke otherwise. Values implementing
 * INotifyPropertyChanged are subscribed on Add and unsubscribed on Remove and Clear, so their
 * changes surface as ItemPropertyChanged. IsObservable switches notifications off without
 * affecting storage, and the public Lock methods let callers hold the same monitor across several
 * calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using TORTARIX.Core.LogManagement;

namespace TORTARIX.Core.Collections
{
    public class ObservableDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        #region private members

        /// <summary>
        /// The namespace and class names are passed to the logger when a notification handler
        /// throws; the two property-name constants below are the names raised through
        /// NotifyPropertyChanged.
        /// </summary>
        private const string NameSpace = "TORTARIX.Helpers";
        private const string ClassName = "ObservableDictionary";
        private const string IsObservablePropName = "IsObservable";
        private const string IsEnableWaitPropName = "IsEnableWait";

        /// <summary>
        /// When true, notifications go through Dispatcher.Invoke and the mutating thread blocks
        /// until the handlers finish; when false they are queued with BeginInvoke. EnableWait and
        /// IsEnableWait both read and write this one field.
        /// </summary>
        private bool _enableWait;
        /// <summary>
        /// Created without a comparer, so keys use the default equality comparer; every access is
        /// meant to happen while holding the _syncRoot monitor.
        /// </summary>
        private Dictionary<TKey, TValue> _internalDictionary;
        private bool _isObservable = true;

        #endregion

        #region constructor

        /// <summary>
        /// Lets the caller choose the delivery mode, and whether notifications are raised at all,
        /// from construction.
        /// </summary>
        public ObservableDictionary(bool enableWait, bool isObservable)
        {
            _enableWait = enableWait;
            _isObservable = isObservable;

            _internalDictionary = new Dictionary<TKey, TValue>();
            _syncRoot = new object();
        }

        /// <summary>
        /// _enableWait keeps its default of false here, so notifications from an instance built
        /// this way are queued asynchronously.
        /// </summary>
        public ObservableDictionary()
        {
            _isObservable = true;

            _internalDictionary = new Dictionary<TKey, TValue>();
            _syncRoot = new object();
        }
        #endregion

        #region public method

        public Type GetValueType()
        {
            return typeof(TValue);
        }

        public Type GetKeyType()
        {
            return typeof(TKey);
        }

        /// <summary>
        /// A duplicate or null key throws as in Dictionary.Add; the finally still releases the lock
        /// and no notification is raised.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            int index;
            try
            {
                Lock();
                _internalDictionary.Add(key, value);

                if (value is INotifyPropertyChanged)
                {
                    ((INotifyPropertyChanged)value).PropertyChanged
                        += ObservableDictionary_ItemPropertyChanged;
                }

                // The index is the key's position in a snapshot of the keys taken while still
                // locked. For example, with keys A and B present, adding C gives 2, which is
                // passed in the Add event args.
                index = new List<TKey>(_internalDictionary.Keys).IndexOf(key);
            }
            finally
            {
                ReleaseLock();
            }

            // notified outside the lock: an immediate notification waits for the UI thread, which may wait for the lock
            NotifyCollectionChanged(
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
                    new KeyValuePair<TKey, TValue>(key, value), index));
        }

        /// <summary>
        /// Returns false without raising anything when the key is absent; that early return still
        /// passes through finally, so the lock is released.
        /// </summary>
        public bool Remove(TKey key)
        {
            bool retVal = false;
            TValue value = default(TValue);
            int index;
            try
            {
                Lock();

                if (!_internalDictionary.ContainsKey(key))
                {
                    return retVal;
                }

                // The value is fetched before removal so it can be unsubscribed and reported in
                // the Remove event args.
                _internalDictionary.TryGetValue(key, out value);
                if(value is INotifyPropertyChanged)
                {
                    ((INotifyPropertyChanged) value).PropertyChanged -= ObservableDictionary_ItemPropertyChanged;
                }
                // The index must be taken before Remove, because afterwards the key no longer
                // appears in Keys.
                index = new List<TKey>(_internalDictionary.Keys).IndexOf(key);
                retVal = _internalDictionary.Remove(key);
            }
            finally
            {
                ReleaseLock();
            }

            NotifyCollectionChanged(
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove,
                    new KeyValuePair<TKey, TValue>(key, value), index));

            return retVal;
        }

        /// <summary>
        /// Disposes every value that implements IDisposable before clearing, so the removed values
        /// should not be used elsewhere afterwards. A Reset is raised even when the dictionary was
        /// already empty.
        /// </summary>
        public void Clear()
        {
            try
            {
                Lock();

                bool hasItems = _internalDictionary.Count > 0;

                if (hasItems)
                {
                    foreach (TValue val in _internalDictionary.Values)
                    {
                        if (val is IDisposable)
                        {
                            ((IDisposable)val).Dispose();
                        }

                        if (val is INotifyPropertyChanged)
                        {
                            ((INotifyPropertyChanged) val).PropertyChanged -= ObservableDictionary_ItemPropertyChanged;
                        }
                    }

                    _internalDictionary.Clear();
                }
            }
            finally
            {
                ReleaseLock();
            }

            // With wait disabled, the flag is switched on only around this call, so the Reset goes
            // through Dispatcher.Invoke and the flag is then restored. As a result, Clear waits
            // for Reset handlers to finish in both modes.
            if (!_enableWait)
            {
                _enableWait = true;
                NotifyCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                _enableWait = false;
            }
            else
            {
                NotifyCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public bool ContainsKey(TKey key)
        {
            try
            {
                Lock();
                return _internalDictionary.ContainsKey(key);
            }
            finally
            {
                ReleaseLock();
            }
        }

        public bool ContainsValue(TValue value)
        {
            try
            {
                Lock();
                return _internalDictionary.ContainsValue(value);
            }
            finally
            {
                ReleaseLock();
            }
        }

        /// <summary>
        /// Returns an enumerator over a list copied under the lock, so iteration runs without
        /// holding the lock and later Add, Remove or Clear calls do not affect it.
        /// </summary>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            try
            {
                Lock();
                return new List<KeyValuePair<TKey, TValue>>(_internalDictionary).GetEnumerator();
            }
            finally
            {
                ReleaseLock();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        //Try to get at item with the given key; returns true if contains key
        public bool TryGetValue(TKey key, out TValue value)
        {
            try
            {
                Lock();
                bool retVal = _internalDictionary.ContainsKey(key);
                // On a missing key the out value is default(TValue), for example 0 for int or null
                // for a reference type.
                value = retVal ? _internalDictionary[key] : default(TValue);
                return retVal;
            }
            finally
            {
                ReleaseLock();
            }
        }

        //Try to get at item with the given key; returns value if found
        public TValue TryGetValue(TKey key)
        {
            try
            {
                Lock();
                bool retVal = _internalDictionary.ContainsKey(key);
                // This overload cannot tell a missing key from a stored default value; use the out
                // overload or ContainsKey when that difference matters.
                return retVal ? _internalDictionary[key] : default(TValue);
            }
            finally
            {
                ReleaseLock();
            }
        }

        #endregion

        #region public properties

        /// <summary>
        /// Sets the same field as IsEnableWait, but raises no PropertyChanged.
        /// </summary>
        public bool EnableWait
        {
            get { return _enableWait; }
            set
            {
                if (_enableWait != value)
                {
                    _enableWait = value;
                }
            }
        }

        /// <summary>
        /// Read without the lock; the comparer is fixed when the inner dictionary is created.
        /// </summary>
        public IEqualityComparer<TKey> Comparer
        {
            get { return _internalDictionary.Comparer; }
        }

        public int Count
        {
            get
            {
                try
                {
                    Lock();
                    return _internalDictionary.Count;
                }
                finally
                {
                    ReleaseLock();
                }
            }
        }

        public Dictionary<TKey, TValue>.KeyCollection Keys
        {
            get
            {
                try
                {
                    Lock();
                    // Copies the dictionary under the lock and returns the copy's key collection,
                    // so the result is a snapshot that later changes do not alter.
                    return new Dictionary<TKey, TValue>(_internalDictionary, _internalDictionary.Comparer).Keys;
                }
                finally
                {
                    ReleaseLock();
                }
            }
        }

        public TValue this[TKey key]
        {
            get
            {
                try
                {
                    Lock();
                    TValue val;
                    // Unlike Dictionary's indexer, a missing key yields default(TValue) instead of
                    // throwing. There is no setter, so writes go through Add, Remove and Clear.
                    _internalDictionary.TryGetValue(key, out val);
                    return val;
                }
                finally
                {
                    ReleaseLock();
                }
            }
        }

        public Dictionary<TKey, TValue>.ValueCollection Values
        {
            get
            {
                try
                {
                    Lock();
                    // Like Keys, this returns the values of a copy made under the lock, not a live
                    // view.
                    return new Dictionary<TKey, TValue>(_internalDictionary, _internalDictionary.Comparer).Values;
                }
                finally
                {
                    ReleaseLock();
                }
            }
        }

        /// <summary>
        /// The lock covers only reading the reference; anything done later with the returned
        /// dictionary happens outside it.
        /// </summary>
        private Dictionary<TKey, TValue> TrueDictionary
        {
            get
            {
                try
                {
                    Lock();
                    return _internalDictionary;
                }
                finally
                {
                    ReleaseLock();
                }
            }
        }

        /// <summary>
        /// Setting false suppresses all three kinds of notification. The change of IsObservable
        /// itself is only reported when switching to true, because NotifyPropertyChanged checks the
        /// field after it has been assigned.
        /// </summary>
        public bool IsObservable
        {
            get { return _isObservable; }
            set
            {
                if (_isObservable != value)
                {
                    _isObservable = value;
                    NotifyPropertyChanged(IsObservablePropName);
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged named IsEnableWait, delivered in the new mode because _enableWait
        /// is already updated when NotifyPropertyChanged reads it.
        /// </summary>
        public bool IsEnableWait
        {
            get { return _enableWait; }
            set
            {
                if (_enableWait != value)
                {
                    _enableWait = value;
                    NotifyPropertyChanged(IsEnableWaitPropName);
                }
            }
        }
        #endregion

        #region event

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// The explicit interface event forwards to the public event, so subscribers through either
        /// one share a single handler list.
        /// </summary>
        event NotifyCollectionChangedEventHandler INotifyCollectionChanged.CollectionChanged
        {
            add { CollectionChanged += value; }
            remove { CollectionChanged -= value; }
        }

        /// <summary>
        /// Depends on Application.Current and its Dispatcher. The args are captured by the
        /// delegate, so they describe the change as it was made, even if delivery is queued behind
        /// later changes.
        /// </summary>
        private void NotifyCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            //disable notification if IsObservable = false
            if (!IsObservable)
            {
                return;
            }

            if (CollectionChanged != null)
            {
                if (_enableWait)
                {
                    Action notifyNow = () =>
                    {
                        // Checked again inside the delegate because IsObservable can change
                        // between scheduling and execution, which matters most for queued
                        // delivery.
                        if (!IsObservable)
                        {
                            return;
                        }

                        if (CollectionChanged != null)
                        {
                            try
                            {
                                // Handler exceptions are logged and swallowed, so a failing
                                // subscriber does not propagate into the mutating caller or into
                                // the dispatcher.
                                CollectionChanged(this, args);
                            }
                            catch (Exception ex)
                            {
                                Logger.Instance.AddLog(LogCategory.Exception, NameSpace, ClassName, "NotifyCollectionChanged", "", ex);
                            }
                        }
                    };
                    // Invoke blocks the calling thread until the delegate has run on the
                    // dispatcher thread, then the method returns without also queuing.
                    Application.Current.Dispatcher.Invoke(notifyNow);
                    return;
                }

                Action notifyLater = () =>
                {
                    if (!IsObservable)
                    {
                        return;
                    }

                    if (CollectionChanged != null)
                    {
                        try
                        {
                            CollectionChanged(this, args);
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.AddLog(LogCategory.Exception, NameSpace, ClassName, "NotifyCollectionChanged", "", ex);
                        }
                    }
                };

                // BeginInvoke returns at once, so the mutator continues and handlers may run after
                // further changes have already been made.
                Application.Current.Dispatcher.BeginInvoke(notifyLater);
            }
        }

        public event PropertyChangedEventHandler ItemPropertyChanged;

        /// <summary>
        /// Forwards an item's PropertyChanged with the item itself as sender, using the same Invoke
        /// or BeginInvoke choice as collection notifications. Unlike those, the delegates here do
        /// not recheck IsObservable when they run.
        /// </summary>
        private void ObservableDictionary_ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //disable notification if IsObservable = false
            if (!IsObservable)
            {
                return;
            }

            if (ItemPropertyChanged != null)
            {
                if (_enableWait)
                {
                    Action notifyNow = () =>
                    {
                        if (ItemPropertyChanged != null)
                        {
                            try
                            {
                                ItemPropertyChanged(sender, e);
                            }
                            catch (Exception ex)
                            {
                                Logger.Instance.AddLog(LogCategory.Exception, NameSpace, ClassName, "ObservableDictionary_ItemPropertyChanged", "", ex);
                            }
                        }
                    };

                    Application.Current.Dispatcher.Invoke(notifyNow);
                }
                else
                {
                    Action notifyLater = () =>
                    {
                        if (ItemPropertyChanged != null)
                        {
                            try
                            {
                                ItemPropertyChanged(sender, e);
                            }
                            catch (Exception ex)
                            {
                                Logger.Instance.AddLog(LogCategory.Exception, NameSpace, ClassName, "ObservableDictionary_ItemPropertyChanged", "", ex);
                            }
                        }
                    };

                    Application.Current.Dispatcher.BeginInvoke(notifyLater);
                }
            }
        }

        /// <summary>
        /// Starts with an empty handler, so the null checks in NotifyPropertyChanged pass and a
        /// dispatch is made even when no one has subscribed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged =
                        delegate { };

        /// <summary>
        /// Protected, so derived types can raise their own property names through the same
        /// dispatcher path and IsObservable gate.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            //disable notification if IsObservable = false
            if (!IsObservable)
            {
                return;
            }

            if (PropertyChanged != null)
            {
                if (_enableWait)
                {
                    Action notifyNow = () =>
                    {
                        if (PropertyChanged != null)
                        {
                            try
                            {
                                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                            }
                            catch (Exception ex)
                            {
                                Logger.Instance.AddLog(LogCategory.Exception, NameSpace, ClassName, "NotifyPropertyChanged", "", ex);
                            }
                        }
                    };

                    Application.Current.Dispatcher.Invoke(notifyNow);
                }
                else
                {
                    Action notify = () =>
                    {
                        if (PropertyChanged != null)
                        {
                            try
                            {
                                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                            }
                            catch (Exception ex)
                            {
                                Logger.Instance.AddLog(LogCategory.Exception, NameSpace, ClassName, "NotifyPropertyChanged", "", ex);
                            }
                        }
                    };

                    Application.Current.Dispatcher.BeginInvoke(notify);
                }
            }
        }

        #endregion

        #region Lock

        /// <summary>
        /// Guards every access to _internalDictionary. Monitor is reentrant, so a thread that holds
        /// it through Lock can still call the locked members of this class.
        /// </summary>
        private readonly object _syncRoot;

        /// <summary>
        /// Each Lock or successful TryLock must be matched by ReleaseLock on the same thread,
        /// because Monitor.Exit throws SynchronizationLockException when called by a thread that
        /// does not own the monitor.
        /// </summary>
        public void Lock()
        {
            Monitor.Enter(_syncRoot);
        }

        public void ReleaseLock()
        {
            Monitor.Exit(_syncRoot);
        }

        /// <summary>
        /// Returns false at once if another thread owns the lock. The timeout overload waits up to
        /// that many milliseconds, and Timeout.Infinite (-1) waits without limit.
        /// </summary>
        public bool TryLock()
        {
            return Monitor.TryEnter(_syncRoot);
        }

        public bool TryLock(int timeout)
        {
            return Monitor.TryEnter(_syncRoot, timeout);
        }

        #endregion
    }
}
