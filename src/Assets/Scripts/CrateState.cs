public enum CrateState { AwaitingCollection, Collecting, ReturningToBase, Collected }
