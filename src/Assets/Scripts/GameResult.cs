public enum GameResult { NotYetSet, First, Second, Third, Fourth, JointFirst, JointSecond, JointThird }
