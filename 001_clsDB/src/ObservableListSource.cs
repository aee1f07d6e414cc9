/*
 * Wraps an observable collection so data-binding code that asks for IListSource gets one cached
 * binding list that stays in step with the collection.
 */
namespace clsDB
{
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.Entity;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Usato per il collegamento del DataGrid con in DB
    /// </summary>
    public class ObservableListSource<T> :
       ObservableCollection<T>, IListSource
       where T : class
    {
        private IBindingList _bindingList;
        bool IListSource.ContainsListCollection
        {
            get { return false; }
        }
        IList IListSource.GetList()
        {
            // The binding list is created on the first request and reused by every later call;
            // Entity Framework's ToBindingList keeps it in sync with this collection.
            return _bindingList ?? (_bindingList = this.ToBindingList());
        }
    }
}
