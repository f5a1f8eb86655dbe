/*
 * Keeps a static list of view paths as a back stack: Push appends, Pop removes and returns the
 * newest, and a path containing the default page name resets the stack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Common.View
{
    public class ViewStackController
    {
        private const string DEFAULT_VIEW_STACK = "MyPage";
        private static ViewStackController VIEW_STACK_CONTROLLER;
        private static List<string> stack;

        public static ViewStackController GetInstance()
        {
            if (VIEW_STACK_CONTROLLER == null)
            {
                VIEW_STACK_CONTROLLER = new ViewStackController();
                // The list is created only alongside the singleton.
                stack = new List<string>();
            }

            return VIEW_STACK_CONTROLLER;
        }

        public void Push(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return;
            }

            // For example, with the stack [A, B], Push("Game/MyPage") leaves only ["Game/MyPage"],
            // so Back cannot go past that page.
            if (str.Contains(DEFAULT_VIEW_STACK))
            {
                stack.Clear();
            }

            stack.Add(str);
        }

        /// <summary>
        /// スタックをクリアする
        /// </summary>
        public void Clear()
        {
            stack.Clear();
        }

        public string Pop()
        {
            // Returns null when the stack is empty instead of throwing.
            if (stack.Count > 0)
            {
                int index = stack.Count - 1;
                string result = stack[index];
                stack.RemoveAt(index);

                return result;
            }
            else
            {
                return null;
            }
        }
    }
}
