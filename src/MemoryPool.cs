/*
 * Keeps a fixed number of inactive clones of one object and hands them out instead of creating and
 * destroying objects during play. Create fills the table, NewItem activates the first free clone,
 * RemoveItem and ClearItem deactivate clones for reuse, and Dispose destroys them all; enumeration
 * yields only clones in use.
 */
using UnityEngine;
using System.Collections;

public class MemoryPool : IEnumerable, System.IDisposable {
	
	class Item
	{
		public bool active;
		public GameObject gameObject;
	}	
	
	Item[] table;
	
	public IEnumerator GetEnumerator()
	{
		if (table == null)
			yield break;
		
		int count = table.Length;
		for (int i = 0 ; i < count ; ++i)
		{
			Item item = table[i];
			if (item.active)
			{
				yield return item.gameObject;
			}
		}
	}
	
	
	public void Create(Object original, int count) 
	{
		// Destroys the clones of any earlier Create before the table is replaced.
		Dispose ();
        table = new Item[count];
        for (int i = 0; i < count; ++i)
        {
            Item reference = new Item();
            reference.active = false;
            // original must be a GameObject; for other Object types the cast gives null.
            reference.gameObject = Object.Instantiate(original) as GameObject;
            reference.gameObject.SetActive(false);
            table[i] = reference;
        }
    }
	
	public GameObject NewItem()
	{
		if (table == null)
			return null;
		

		int count = table.Length;
		for (int i = 0 ; i < count ; ++i)
		{
			Item e = table[i];
			if (e.active == false)
			{
				e.active = true;
				e.gameObject.SetActive(true);	

				return e.gameObject;
			}	
		}
		// Returns null when every clone is in use, because the pool never grows.
		return null;
	}
	
	public void RemoveItem(GameObject gameObject)
	{
       
        if (table == null || gameObject == null)
        {
            return;
        }	
		
		
		int count = table.Length;
		for (int i = 0 ; i < count ; ++i)
        {
			Item e = table[i];
			// Objects that did not come from this pool are ignored.
			if (e.gameObject == gameObject)
			{
				e.active = false;
				e.gameObject.SetActive(false);	
				break;
				
			}			
        }	
	}
	
	public void ClearItem()
	{
		if (table == null)
            return;
		
		
		int count = table.Length;
		for (int i = 0 ; i < count ; ++i)
		{
			Item e = table[i];
			if (e != null )
			{
				if(e.active)
				{
					e.active = false;
					e.gameObject.SetActive(false);	
				}	
			}
				
		}
	}
	

	public void Dispose()
	{
		if (table == null)
            return;
		
		
		int count = table.Length;
		for (int i = 0 ; i < count ; ++i)
		{
			Item e = table[i];
			Object.Destroy(e.gameObject);
		}
		table = null;
	}
}
