// Stand-in for Unity's UnityEngine.Assertions.Assert: a failed check logs an assertion message
// through Debug, or throws AssertionException when raiseExceptions is set, as in Unity's player.
// Unity is not available here.
using System;
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        readonly string userMessage;

        public AssertionException(string message, string userMessage) : base(message)
        {
            this.userMessage = userMessage;
        }

        public override string Message
        {
            get { return userMessage == null ? base.Message : base.Message + "\n" + userMessage; }
        }
    }

    /// <summary>
    /// These checks always run here. In Unity the methods are conditional on UNITY_ASSERTIONS, so
    /// builds without that symbol strip the calls entirely.
    /// </summary>
    public static class Assert
    {
        public static bool raiseExceptions = false;

        static void Fail(string message, string userMessage)
        {
            if (raiseExceptions) throw new AssertionException(message, userMessage);
            Debug.LogAssertion(userMessage == null ? message : message + "\n" + userMessage);
        }

        public static void IsTrue(bool condition) { IsTrue(condition, null); }
        public static void IsTrue(bool condition, string message) { if (!condition) Fail("Assertion failure. Value was False\nExpected: True", message); }
        public static void IsFalse(bool condition) { IsFalse(condition, null); }
        public static void IsFalse(bool condition, string message) { if (condition) Fail("Assertion failure. Value was True\nExpected: False", message); }

        public static void IsNull<T>(T value) where T : class { IsNull(value, null); }

        public static void IsNull<T>(T value, string message) where T : class
        {
            bool isNull = value is Object o ? o == null : value == null;
            if (!isNull) Fail("Assertion failure. Value was not Null\nExpected: Null", message);
        }

        public static void IsNotNull<T>(T value) where T : class { IsNotNull(value, null); }

        public static void IsNotNull<T>(T value, string message) where T : class
        {
            bool isNull = value is Object o ? o == null : value == null;
            if (isNull) Fail("Assertion failure. Value was Null\nExpected: Value was not Null", message);
        }

        public static void AreEqual<T>(T expected, T actual) { AreEqual(expected, actual, null); }

        public static void AreEqual<T>(T expected, T actual, string message)
        {
            if (!EqualityComparer<T>.Default.Equals(expected, actual)) Fail("Assertion failure. Values are not equal.\nExpected: " + expected + " == " + actual, message);
        }

        public static void AreNotEqual<T>(T expected, T actual) { AreNotEqual(expected, actual, null); }

        public static void AreNotEqual<T>(T expected, T actual, string message)
        {
            if (EqualityComparer<T>.Default.Equals(expected, actual)) Fail("Assertion failure. Values are equal.\nExpected: " + expected + " != " + actual, message);
        }

        public static void AreApproximatelyEqual(float expected, float actual) { AreApproximatelyEqual(expected, actual, 0.00001f, null); }
        public static void AreApproximatelyEqual(float expected, float actual, string message) { AreApproximatelyEqual(expected, actual, 0.00001f, message); }
        public static void AreApproximatelyEqual(float expected, float actual, float tolerance) { AreApproximatelyEqual(expected, actual, tolerance, null); }

        public static void AreApproximatelyEqual(float expected, float actual, float tolerance, string message)
        {
            if (Math.Abs(expected - actual) > tolerance) Fail("Assertion failure. Values are not close enough.\nExpected: " + expected + " == " + actual, message);
        }
    }
}
