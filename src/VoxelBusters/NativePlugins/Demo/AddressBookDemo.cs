/*
 * An address book demo derived from NPDisabledFeatureDemo that declares only fields. They hold row
 * height, column width, contacts, pictures, a render limit of 50 and a scroll view.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility.UnityGUI.MENU;

namespace VoxelBusters.NativePlugins.Demo
{
	public class AddressBookDemo : NPDisabledFeatureDemo
	{
		#region Constant Fields

		private		float	m_eachRowHeight		= 150f;

		#endregion

		#region Fields

		private		float					m_eachColumnWidth;

        private     AddressBookContact[]    m_contactsInfo;

		private		Texture[]				m_contactPictures;

		private		int						m_maxContactsToRender 	= 50;

		private		GUIScrollView		    m_contactsScrollView;
        #endregion
    }
}
