public enum PodState { Inactive, Active }
