// Stand-in for DoozyUI's UIManager: finds UIElements by name to show or hide them, and tells who listens.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DoozyUI
{
    public static class UIManager
    {
        public static bool isSoundOn = true;

        public static event Action<UIElement> OnElementShow;

        public static event Action<UIElement> OnElementHide;

        public static void ShowUiElement(string elementName)
        {
            foreach (var element in GetUiElements(elementName)) element.Show(false);
        }

        public static void HideUiElement(string elementName)
        {
            foreach (var element in GetUiElements(elementName)) element.Hide(false);
        }

        public static List<string> GetVisibleUIElementElementNames()
        {
            return AllElements().Where(e => e.isVisible).Select(e => e.elementName).Distinct().ToList();
        }

        // Hidden elements sit on inactive objects, so the search includes inactive ones.
        private static IEnumerable<UIElement> AllElements()
        {
            return Resources.FindObjectsOfTypeAll<UIElement>().Where(e => e != null);
        }

        private static List<UIElement> GetUiElements(string elementName)
        {
            return AllElements().Where(e => e.elementName == elementName).ToList();
        }

        internal static void RaiseElementShow(UIElement element)
        {
            if (OnElementShow != null) OnElementShow(element);
        }

        internal static void RaiseElementHide(UIElement element)
        {
            if (OnElementHide != null) OnElementHide(element);
        }
    }
}
