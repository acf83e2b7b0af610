/*
 * Generic Realm repository that forwards each call to the IMobileRealmDatabase kept by
 * RepositoryBase, fixing the record type to T. T must be a RealmObject with a parameterless
 * constructor. Subclasses only bind T and pass the database through.
 */
using Realms;
using System.Collections.Generic;
using System.Linq;
using MelviRix.Repository.Database;
using System;

namespace MelviRix.Repository
{
    public class Repository<T> : RepositoryBase, IRepository<T> where T : RealmObject, new()
    {
		public Repository (IMobileRealmDatabase db) : base(db)
		{
		}

		public Realm GetRealm()
		{
			return this.DB.GetRealm ();
		}

		public IQueryable<T>AsQueryable()
		{
			return this.DB.AsQueryable<T> ();
		}

		public void DeleteAll ()
		{
			this.DB.DeleteAll<T> ();
		}

		public bool DeleteItem (T entity)
		{
			return this.DB.DeleteItem<T> (entity);
		}
		      

		public List<T> GetList ()
		{
			return this.DB.GetItemList<T> ();
		}

		public List<T> GetList(Func<T, bool> predicate = null)
		{
			return this.DB.GetItemList<T> (predicate);
		}

		public List<T> GetList<TValue>(Func<T, bool> predicate = null, Func<T, TValue> orderBy = null)
		{
			return this.DB.GetItemList<T,TValue> (predicate,orderBy);
		}
                    
		public bool Insert (T item)
		{
			return this.DB.InsertItem<T> (item);
		}
                                
		/// <summary>
		/// Replaces the whole stored set: every T is deleted first, so a null list still clears the
		/// data and then returns false.
		/// </summary>
		public bool InsertList(IEnumerable<T> list)  
		{
			DeleteAll ();
			if (list == null) return false;
			return this.DB.InsertItems<T> (list);

		}


		public bool Update (T item)
		{
			return this.DB.UpdateItem<T> (item);
		}
    }
}
